using System;
using System.Linq;

using EPiServer.Business.Commerce.Welvoria.Helpers;
using EPiServer.Business.Commerce.Welvoria.Services;
using EPiServer.Business.Commerce.Welvoria.Extensions;
using Mediachase.Commerce;
using Mediachase.Commerce.Catalog.Objects;
using Mediachase.Commerce.Pricing;
using Mediachase.Commerce.Shared;
using Mediachase.Commerce.Website;
using Mediachase.Commerce.Website.Helpers;

namespace EPiServer.Business.Commerce.Welvoria.Services
{
    public class DefaultStoreHelper : IStoreHelper
    {
        /// <summary>
        /// Each helper owns its own market storage, and every price is looked up for the market
        /// current at call time.
        /// </summary>
        private MarketStorage _marketStorage = new MarketStorage();
        /// <summary>
        /// Gets the path to the entry.
        /// </summary>
        /// <param name="entry">The entry.</param>
        /// <returns>
        /// URL to the entry
        /// </returns>
        public string GetEntryPath(Entry entry)
        {
            return StoreHelper.GetEntryUrl(entry);
        }

        /// <summary>
        /// Gets the name of the entry display.
        /// </summary>
        /// <param name="entry">The entry.</param>
        /// <returns>Display name of the product</returns>
        public string GetEntryDisplayName(Entry entry)
        {
            return StoreHelper.GetEntryDisplayName(entry);
        }

        /// <summary>
        /// Gets the sale price of the entry
        /// </summary>
        /// <param name="entry">The entry.</param>
        /// <param name="quantity">The quantity of product required.</param>
        /// <returns>
        /// Price of the product
        /// </returns>
        public Price GetSalePrice(Entry entry, decimal quantity)
        {
            return StoreHelper.GetSalePrice(entry, quantity, _marketStorage.GetCurrentMarket());
        }

        /// <summary>
        /// Gets the discount price.
        /// </summary>
        /// <param name="entry">The entry.</param>
        /// <returns></returns>
        public Price GetDiscountPrice(Entry entry)
        {
            return GetDiscountPrice(entry, GetCurrentPrice(entry));
        }

        /// <summary>
        /// Gets the discount price.
        /// </summary>
        /// <param name="entry">The entry.</param>
        /// <param name="mainPrice">The main price.</param>
        /// <returns></returns>
        public Price GetDiscountPrice(Entry entry, Price mainPrice)
        {
            // With no main price the raw discount price is returned unchecked; a discount that is
            // not below the main price in the same currency counts as no discount and returns
            // null.
            if (entry == null) return null;

            var discountPrice = StoreHelper.GetDiscountPrice(entry, string.Empty, string.Empty, _marketStorage.GetCurrentMarket());

            if (mainPrice == null) return discountPrice;
            if (discountPrice == null) return null;

            if (discountPrice.Money.Currency.Equals(mainPrice.Money.Currency))
            {
                if (discountPrice.Money.Amount >= mainPrice.Money.Amount) return null;

                return discountPrice;
            }

            // When currencies differ, the discount is only kept if it is in the site's currency;
            // otherwise the main price stands in, so callers may get back the main price itself.
            if (SiteContext.Current == null)
                return mainPrice;

            if (!discountPrice.Money.Currency.Equals(SiteContext.Current.Currency))
                return mainPrice;

            return discountPrice;
        }

        /// <summary>
        /// Gets the thumbnail image link.
        /// </summary>
        /// <param name="entry">The entry.</param>
        /// <returns></returns>
        public string GetThumbnailImageLink(Entry entry)
        {
            return entry.GetThumbnailImageLink();
        }

        /// <summary>
        /// Gets the current price.
        /// </summary>
        /// <param name="entry">The entry.</param>
        /// <returns></returns>
        public Price GetCurrentPrice(Entry entry)
        {
            return GetCurrentPrice(entry, 1);
        }

        /// <summary>
        /// Gets the current price.
        /// </summary>
        /// <param name="entry">The entry.</param>
        /// <param name="minQuantity">The min quantity.</param>
        /// <returns></returns>
        public Price GetCurrentPrice(Entry entry, int minQuantity)
        {
            var currentMarketId = _marketStorage.GetCurrentMarket().MarketId;

            // Only one price per market should be valid at a time, but there are no integrity check in the database or in the API
            // so to be extremly safe we take the one with the highest minimum quantity
            var bestPrice = entry.PriceValues.PriceValue.Where(p => p.MinQuantity <= minQuantity &&
                                                                    p.MarketId.Equals(currentMarketId) &&
                                                                    IsActivePrice(p)).OrderByDescending(p => p.MinQuantity).FirstOrDefault();

            if (bestPrice != null)
            {
                return new Price(bestPrice.UnitPrice);
            }

            return null;
        }

        private bool IsActivePrice(PriceValue price)
        {
            // Both bounds are exclusive and use local time, so a price is inactive at the exact
            // moment it starts or ends; a price with no end stays active.
            return (price.ValidFrom < DateTime.Now && (!price.ValidUntil.HasValue || price.ValidUntil > DateTime.Now));
        }
    }
}
