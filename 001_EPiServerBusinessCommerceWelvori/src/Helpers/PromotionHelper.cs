/*
 * Works out which promotions apply to a single catalog entry and returns their display names, and
 * also carries a coupon code from a cookie into the marketing profile. GetPromotionsName builds
 * one PromotionEntry from the entry's catalogs, nodes and sale price. It places that entry in the
 * injected helper's PromotionContext as both source and target set, evaluates, and maps each
 * resulting record to a name through the display-name delegate. The context lives on the helper
 * between calls, so each evaluation first clears earlier records. The nested private classes adapt
 * the static promotion group lookup and the website promotion helper to the injected interfaces.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Mediachase.Commerce;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Commerce.Catalog.Objects;
using Mediachase.Commerce.Marketing;
using Mediachase.Commerce.Marketing.Dto;
using Mediachase.Commerce.Marketing.Objects;
using Mediachase.Commerce.Security;
using Mediachase.Commerce.Website;
using EPiServer.Business.Commerce.Welvoria.Services;
using EPiServer.Common.Security;

namespace EPiServer.Business.Commerce.Welvoria.Helpers
{
    using Mediachase.Commerce.Website.Helpers;
    using System.Collections.Generic;
    using System;

    public class PromotionHelper
    {
        readonly IPromotionGroup _promotionGroup;
        readonly IPromotionEntryPopulate _promotionPopulate;
        readonly IPromotionHelper _promotionHelper;
        readonly IStoreHelper _storeHelper;
        readonly Func<int, CatalogDto> _getCatalogDto;
        readonly Func<PromotionItemRecord, string, string> _getPromotionDisplayName;

        readonly IUser _currentUser;
        readonly string _customerGroup;
        readonly Currency _currentCurrency;
        readonly MarketId _currentMarketId;

        public PromotionHelper(IPromotionGroup privatePromotionGroup, IPromotionHelper privatePromotionHelper, IStoreHelper privateStoreHelper, Func<int, CatalogDto> getCatalogObject, IPromotionEntryPopulate promotionEntryPopulate, Func<PromotionItemRecord, string, string> getPromotionDisplayName, Currency currentCurrency, MarketId currentMarketId)
        {
            _promotionGroup = privatePromotionGroup;
            _promotionHelper = privatePromotionHelper;
            _storeHelper = privateStoreHelper;
            _getCatalogDto = getCatalogObject;
            _promotionPopulate = promotionEntryPopulate;
            _getPromotionDisplayName = getPromotionDisplayName;
            _currentCurrency = currentCurrency;
            _currentMarketId = currentMarketId;
        }

        /// <summary>
        /// The storefront's helper: the static promotion groups and the website promotion helper, the
        /// store helper, catalogs from the catalog context, display names in the page's language,
        /// the marketing configuration's default entry populate, and the site currency and visitor's
        /// market.
        /// </summary>
        public PromotionHelper()
            : this(new PrivatePromotionGroup(), new PrivatePromotionHelper(), new DefaultStoreHelper(), catalogId => CatalogContext.Current.GetCatalogDto(catalogId), new Mediachase.Commerce.Marketing.Validators.PromotionEntryPopulate(), null, SiteContext.Current.Currency, new MarketStorage().GetCurrentMarket().MarketId)
        {
            // An instance method cannot be named in the this(...) arguments, so null is passed
            // there and the readonly field is set here to the language-based lookup.
            _getPromotionDisplayName = GetPromotionDisplayName;
        }

        public virtual IEnumerable<string> GetPromotionsName(Entry entry, string languageCode)
        {
            if (entry == null)
            {
                return null;
            }

            // A minimum quantity of zero or less counts as 1, e.g. MinQuantity 0 prices one item
            // and MinQuantity 5 prices five. The sale price at that quantity becomes the entry's
            // price.
            decimal quantity = entry.ItemAttributes.MinQuantity <= 0 ? 1 : entry.ItemAttributes.MinQuantity;
            // Names and node codes are joined with semicolons in node order, e.g. nodes in
            // catalogs A and B give A;B; a catalog shared by two nodes appears twice.
            var catalogNames = string.Join(";", GetCatalogNames(entry).ToArray());
            var catalogNodeCodes = string.Join(";", GetCatalogNodeCodes(entry).ToArray());

            // Conditions, policies and segments are applied, while coupon and inactive promotions
            // are left out.
            PromotionFilter filter = new PromotionFilter
                                         {
                                             IgnoreConditions = false, IgnorePolicy = false,
                                             IgnoreSegments = false, IncludeCoupons = false,
                                             IncludeInactive = false
                                         };

            PromotionEntry privatePromotionEntry = new PromotionEntry(catalogNames, catalogNodeCodes, entry.ID,
                                                               _storeHelper.GetSalePrice(entry, quantity).Money.Amount);
            _promotionPopulate.Populate(privatePromotionEntry, entry, _currentMarketId, _currentCurrency);
            // Set after Populate runs, so this value stands over any quantity Populate may have
            // set.
            privatePromotionEntry.Quantity = entry.ItemAttributes.MaxQuantity;

            PromotionEntriesSet entriesSets = new PromotionEntriesSet();
            entriesSets.Entries.Add(privatePromotionEntry);

            // Records from an earlier call on the same helper are cleared so they are not read
            // back with this entry's.
            _promotionHelper.PromotionContext.PromotionResult.PromotionRecords.Clear();
            _promotionHelper.PromotionContext.TargetGroup = _promotionGroup.GetPromotionGroup(PromotionGroup.PromotionGroupKey.Entry).Key;
            _promotionHelper.PromotionContext.SourceEntriesSet = entriesSets;
            _promotionHelper.PromotionContext.TargetEntriesSet = entriesSets;

            _promotionHelper.Evaluate(filter);

            List<string> promotions = new List<string>();
            foreach (PromotionItemRecord promotionRecord in _promotionHelper.PromotionContext.PromotionResult.PromotionRecords)
            {
                promotions.Add(_getPromotionDisplayName(promotionRecord, languageCode));
            }
            // One name per record, in record order; an entry with no promotions gives an empty
            // array, not null.
            return promotions.ToArray();
        }

        public virtual void ApplyCouponCode()
        {
            // The cookie name is the current user's complex key for coupons, and nothing changes
            // when that cookie is missing or empty.
            var cookieKey = SecurityContext.Current.GetCurrentUserComplexKey(MarketingContext.ContextConstants.Coupons);
            var couponCode = CookieHelper.Get(cookieKey, true);
            if (!string.IsNullOrEmpty(couponCode))
            {
                SetCouponCode(couponCode);
            }
        }

        static void SetCouponCode(string couponCode)
        {
            // The profile's coupon list is replaced by a list holding only this code, whether or
            // not the key was present, so earlier coupons under that key are dropped.
            var couponCodes = new List<string>();
            couponCodes.Add(couponCode);
            if (!MarketingContext.Current.MarketingProfileContext.ContainsKey(MarketingContext.ContextConstants.Coupons))
            {
                MarketingContext.Current.MarketingProfileContext.Add(MarketingContext.ContextConstants.Coupons,
                                                                     couponCodes);
            }
            else
            {
                MarketingContext.Current.MarketingProfileContext[MarketingContext.ContextConstants.Coupons] =
                    couponCodes;
            }
        }

        string GetPromotionDisplayName(PromotionItemRecord promotionRecord, string languageCode)
        {
            // Takes the first language row whose code matches case-insensitively and whose display
            // name is not empty, e.g. EN matches en. Without such a row, the promotion's own Name
            // is returned.
            var language =
                promotionRecord.PromotionItem.DataRow.GetPromotionLanguageRows().FirstOrDefault(
                    p => p.LanguageCode.Equals(languageCode, StringComparison.OrdinalIgnoreCase) && !string.IsNullOrEmpty(p.DisplayName));

            return language != null ? language.DisplayName : promotionRecord.PromotionItem.DataRow.Name;
        }

        IEnumerable<string> GetCatalogNames(Entry entry)
        {
            // Uses the first catalog row of each node's catalog DTO. The Select is lazy, so
            // catalogs load only when string.Join enumerates it.
            return entry.Nodes.CatalogNode.Select(node => _getCatalogDto(node.CatalogId).Catalog[0].Name);
        }

        static IEnumerable<string> GetCatalogNodeCodes(Entry entry)
        {
            return entry.Nodes.CatalogNode.Select(node => node.ID);
        }
        private class PrivatePromotionGroup : IPromotionGroup
        {
            public KeyValuePair<string, string> GetPromotionGroup(PromotionGroup.PromotionGroupKey key)
            {
                return PromotionGroup.GetPromotionGroup(key);
            }
        }

        private class PrivatePromotionHelper : IPromotionHelper
        {
            /// <summary>
            /// The wrapped website helper owns the PromotionContext that GetPromotionsName fills
            /// and reads; Evaluate forwards to its Eval.
            /// </summary>
            Mediachase.Commerce.Website.Helpers.PromotionHelper _promotionHelper;
            public PrivatePromotionHelper()
            {
                _promotionHelper = new Mediachase.Commerce.Website.Helpers.PromotionHelper();
            }

            public PromotionContext PromotionContext
            {
                get
                {
                    return _promotionHelper.PromotionContext;
                }

                set
                {
                    _promotionHelper.PromotionContext = value;
                }
            }

            public void Evaluate(PromotionFilter filter)
            {
                _promotionHelper.Eval(filter);
            }
        }
    }
}
