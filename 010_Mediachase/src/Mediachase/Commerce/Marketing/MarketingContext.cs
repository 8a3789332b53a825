using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Mediachase.Commerce.Marketing.Dto;
using Mediachase.Commerce.Marketing.Managers;
using Mediachase.Commerce.Marketing.Objects;

namespace Mediachase.Commerce.Marketing
{
    /// <summary>
    /// The visitor's marketing context (the coupon codes entered), kept for the request, and the evaluation of the
    /// promotions of the legacy marketing system against it.
    /// </summary>
    [Obsolete("Use promotion system in EPiServer.Commerce.Marketing instead. Will be removed in a future major release, but not earlier than August 2018.")]
    public class MarketingContext
    {
        private const string MarketingContextKey = "MarketingContext";

        [ThreadStatic]
        private static MarketingContext _threadContext;

        /// <summary>
        /// The keys of <see cref="MarketingProfileContext"/>.
        /// </summary>
        public static class ContextConstants
        {
            /// <summary>The key of the list of coupon codes the visitor entered.</summary>
            public const string Coupons = "Coupons";
        }

        /// <summary>
        /// Gets the context of the current request, or of the current thread outside a request.
        /// </summary>
        public static MarketingContext Current
        {
            get
            {
                HttpContext httpContext = HttpContext.Current;
                if (httpContext == null)
                    return _threadContext ?? (_threadContext = new MarketingContext());

                MarketingContext context = httpContext.Items[MarketingContextKey] as MarketingContext;
                if (context == null)
                    httpContext.Items[MarketingContextKey] = context = new MarketingContext();
                return context;
            }
        }

        /// <summary>
        /// Gets the visitor's marketing values by key (<see cref="ContextConstants"/>).
        /// </summary>
        public Dictionary<string, object> MarketingProfileContext { get; } = new Dictionary<string, object>();

        /// <summary>
        /// Adds to the context's result each promotion of the context's group that runs in a campaign of its market,
        /// passes the filter and applies to at least one target entry, with the discount it gives them: a percentage
        /// of their price, or an amount off each item (at most its price), at their quantities.
        /// </summary>
        /// <param name="context">The promotion context.</param>
        /// <param name="filter">The filter.</param>
        public void EvaluatePromotions(PromotionContext context, PromotionFilter filter)
        {
            EvaluatePromotions(context.MarketId, new[] { context }, filter);
        }

        /// <summary>
        /// Evaluates each of several contexts of one market as <see cref="EvaluatePromotions(PromotionContext, PromotionFilter)"/>
        /// does, with the market's campaigns and the promotions read once for all of them.
        /// </summary>
        internal void EvaluatePromotions(MarketId marketId, IEnumerable<PromotionContext> contexts, PromotionFilter filter)
        {
            HashSet<int> campaigns = new HashSet<int>(CampaignManager.GetCampaignDto(marketId.Value).Campaign.Select(c => c.CampaignId));
            object value;
            IEnumerable<string> coupons = MarketingProfileContext.TryGetValue(ContextConstants.Coupons, out value) ? value as IEnumerable<string> : null;
            DateTime now = DateTime.UtcNow;
            PromotionDto.PromotionDataTable promotions = PromotionManager.GetPromotionDto().Promotion;

            foreach (PromotionContext context in contexts)
            foreach (PromotionDto.PromotionRow promotion in promotions)
            {
                if (promotion.CampaignId == null || !campaigns.Contains(promotion.CampaignId.Value)
                    || !string.Equals(promotion.PromotionGroup, context.TargetGroup, StringComparison.OrdinalIgnoreCase))
                    continue;

                bool active = promotion.Status == PromotionStatus.Active && (promotion.StartDate == null || promotion.StartDate <= now)
                    && (promotion.EndDate == null || promotion.EndDate > now);
                if (!active && !filter.IncludeInactive)
                    continue;

                if (!string.IsNullOrEmpty(promotion.CouponCode)
                    && (!filter.IncludeCoupons || coupons == null || !coupons.Contains(promotion.CouponCode, StringComparer.OrdinalIgnoreCase)))
                    continue;

                List<PromotionEntry> entries = context.TargetEntriesSet.Entries.Where(entry => filter.IgnoreConditions || MeetsCondition(promotion, entry)).ToList();
                if (entries.Count == 0)
                    continue;

                decimal amount = entries.Sum(entry => (promotion.OfferType == PromotionType.Percentage
                    ? entry.BasePrice * promotion.OfferAmount / 100m : Math.Min(promotion.OfferAmount, entry.BasePrice)) * entry.Quantity);
                context.PromotionResult.PromotionRecords.Add(new PromotionItemRecord(new PromotionItem(promotion), amount));
            }
        }

        private static bool MeetsCondition(PromotionDto.PromotionRow promotion, PromotionEntry entry)
        {
            return IsAmong(promotion.CatalogName, entry.CatalogNames) && IsAmong(promotion.CatalogNodeCode, entry.CatalogNodeCodes)
                && (string.IsNullOrEmpty(promotion.CatalogEntryCode) || string.Equals(promotion.CatalogEntryCode, entry.CatalogEntryCode, StringComparison.OrdinalIgnoreCase));
        }

        // True when no value is required, or when it is one of the semicolon-separated values.
        private static bool IsAmong(string required, string values)
        {
            return string.IsNullOrEmpty(required)
                || (values ?? string.Empty).Split(';').Contains(required, StringComparer.OrdinalIgnoreCase);
        }
    }
}
