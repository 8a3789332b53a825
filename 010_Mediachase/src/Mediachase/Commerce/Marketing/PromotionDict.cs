using System;
using System.Collections.Generic;
using System.Xml.XPath;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Catalog.Objects;
using Mediachase.Commerce.Catalog.Managers;
using Mediachase.Commerce.Marketing.Objects;
using System.Collections;
using EPiServer.ServiceLocation;

namespace Mediachase.Commerce.Marketing
{
    /// <summary>
    /// Status of a promotion
    /// </summary>
    [Obsolete("Use promotion system in EPiServer.Commerce.Marketing instead. Will be removed in a future major release, but not earlier than August 2018.")]
    public static class PromotionStatus
    {
        /// <summary>
        /// The promotion is active
        /// </summary>
        public const string Active = "active";

        /// <summary>
        /// The promotion is inactive
        /// </summary>
        public const string Inactive = "inactive";

        /// <summary>
        /// The promotion is in suspended state
        /// </summary>
        public const string Suspended = "suspended";

        /// <summary>
        /// The promotion is deleted
        /// </summary>
        public const string Deleted = "deleted";        
    }

    /// <summary>
    /// Defines available exclusion types.
    /// </summary>
    [Obsolete("Use promotion system in EPiServer.Commerce.Marketing instead. Will be removed in a future major release, but not earlier than August 2018.")]
    public static class ExclusionType
    {
        /// <summary>
        /// Specifies that promotion is not excluded from any other promotions.
        /// </summary>
        public const string None = "none";

        /// <summary>
        /// Specifies that promotion cannot be used together with any other promotion from the same group.
        /// </summary>
        public const string GroupLevel = "group";

        /// <summary>
        /// Specifies that promotion cannot be used together with any other promotion.
        /// </summary>
        public const string GlobalLevel = "global";
    }

    /// <summary>
    /// Evaluates promotion expressions.
    /// </summary>
    [Obsolete("Use promotion system in EPiServer.Commerce.Marketing instead. Will be removed in a future major release, but not earlier than August 2018.")]
    public interface IExpressionValidator
    {
        /// <summary>
        /// Evaluates the specified expression.
        /// </summary>
        /// <param name="key">The expression key.</param>
        /// <param name="expr">The expression.</param>
        /// <param name="context">The evaluation context.</param>
        /// <returns>The validation result.</returns>
        ValidationResult Eval(string key, string expr, IDictionary<string, object> context);
    }

    /// <summary>
    /// Defines if promotion is percentage based or value based
    /// </summary>
    [Obsolete("Use promotion system in EPiServer.Commerce.Marketing instead. Will be removed in a future major release, but not earlier than August 2018.")]
    public enum PromotionType
    {
        /// <summary>
        /// For percentage promotions, value is a percentage and currency doesn't matter.
        /// </summary>
        Percentage = 1,

        /// <summary>
        /// For value based promotions, the system automatically converts promotion amounts to the relevant currency.
        /// </summary>
        ValueBased = 2
    }

    /// <summary>
    /// Fills a PromotionEntry from one of three sources. A catalog entry needs a market and a
    /// currency, so the same entry can yield different values per market or currency. A line item
    /// is passed without a market or currency. PopulateCustom takes a plain object, so an
    /// implementation must check the runtime type itself. This interface is obsolete; new code
    /// should use the promotion system in EPiServer.Commerce.Marketing.
    /// </summary>
    [Obsolete("Use promotion system in EPiServer.Commerce.Marketing instead. Will be removed in a future major release, but not earlier than August 2018.")]
    public interface IPromotionEntryPopulate
    {
        /// <summary>
        /// Populates the specified promotion entry.
        /// </summary>
        /// <param name="promotionEntry">The promotion entry.</param>
        /// <param name="catalogEntry">The catalog entry.</param>
        /// <param name="marketId">The market id.</param>        
        /// <param name="currency">The currency.</param>        
        void Populate(PromotionEntry promotionEntry, Entry catalogEntry, MarketId marketId, Currency currency);        
               
        /// <summary>
        /// Populates the specified promotion entry.
        /// </summary>
        /// <param name="promotionEntry">The promotion entry.</param>
        /// <param name="lineItem">The line item.</param>
        void Populate(PromotionEntry promotionEntry, Orders.LineItem lineItem);

        /// <summary>
        /// Populates a Custom Property.
        /// </summary>
        void PopulateCustom(PromotionEntry promotionEntry, object obj);
    }
            
    /// <summary>
    /// Specifies state of a promotion usage
    /// </summary>
    [Obsolete("Use promotion system in EPiServer.Commerce.Marketing instead. Will be removed in a future major release, but not earlier than August 2018.")]
    public enum PromotionUsageStatus
    {
        /// <summary>
        /// The promotion is expired
        /// </summary>
        Expired = 0,

        /// <summary>
        /// The promotion is reserved for specific customer but not yet used
        /// </summary>
        Reserved = 1,

        /// <summary>
        /// The promotion has been used
        /// </summary>
        Used = 2,

        /// <summary>
        /// The promotion has been cancelled
        /// </summary>
        Cancelled = 3,
    }
}
