using EPiServer.ServiceLocation;
using Mediachase.Commerce.Marketing;

namespace Mediachase.Commerce.Extensions
{
    /// <summary>
    /// Description: Provide extension methods for FulfillmentStatus
    ///
    /// Dependencies: Uses ServiceLocator to get LocalizationService.
    /// </summary>
    public static class FulfillmentStatusExtensions
    {
        /// <summary>
        /// Used as the promotion type segment when no type is given.
        /// </summary>
        private static readonly string defaultPromotionType = "promotiondata";
        /// <summary>
        /// Example: Fulfilled with type promotiondata looks up
        /// /contenttypes/promotiondata/fulfillment/fulfilled.
        /// </summary>
        private static readonly string resourcePath = "/contenttypes/{0}/fulfillment/{1}";

        /// <summary>
        /// Get appropriate reward description text in local language.
        /// defaultPromotionType will be used
        /// </summary>
        /// <param name="fulfillmentStatus">
        /// Commerce FulfillmentStatus
        /// </param>
        /// <returns>
        /// Reward fulfillment description in local language
        /// </returns>
        public static string GetRewardDescriptionText(this FulfillmentStatus fulfillmentStatus)
        {
            return GetRewardDescriptionText(fulfillmentStatus, defaultPromotionType, ServiceLocator.Current.GetInstance<EPiServer.Framework.Localization.LocalizationService>());
        }

        /// <summary>
        /// Get appropriate reward description text in local language
        /// </summary>
        /// <param name="fulfillmentStatus">
        /// Commerce FulfillmentStatus
        /// </param>
        /// <param name="promotionType">
        /// Type of promotion, Usually the Name of a Type like CartTotalRevenueReward or 
        /// RelationalSelector
        /// </param>
        /// <returns>
        /// Reward fulfillment description in local language
        /// </returns>
        public static string GetRewardDescriptionText(
            this FulfillmentStatus fulfillmentStatus, System.Type promotionType)
        {
            // The type name is lowercased to match the resource path; a null type throws.
            return GetRewardDescriptionText(
                fulfillmentStatus, promotionType.Name.ToLowerInvariant(), 
                ServiceLocator.Current.GetInstance<EPiServer.Framework.Localization.LocalizationService>());
        }

        /// <summary>
        /// Get appropriate reward description text in local language
        /// </summary>
        /// <param name="fulfillmentStatus">
        /// Commerce FulfillmentStatus
        /// </param>
        /// <param name="promotionType">
        /// Type of promotion, Usually the Name of a Type like CartTotalRevenueReward or 
        /// RelationalSelector
        /// </param>
        /// <param name="localizationService">
        /// The localization service used to look up the text
        /// </param>
        /// <returns>
        /// Reward fulfillment description in local language
        /// </returns>
        public static string GetRewardDescriptionText(
            this FulfillmentStatus fulfillmentStatus, string promotionType, 
            EPiServer.Framework.Localization.LocalizationService localizationService)
        {
            string fulfillmentString = string.Empty;

            // FulfillmentStatus is a flags enum, so combined values such as InvalidCoupon, and
            // every value other than exactly PartiallyFulfilled or Fulfilled, fall to
            // notfulfilled.
            switch (fulfillmentStatus)
            {
                case FulfillmentStatus.PartiallyFulfilled:
                    fulfillmentString = "partiallyfulfilled";
                    break;
                case FulfillmentStatus.Fulfilled:
                    fulfillmentString = "fulfilled";
                    break;
                default:
                    fulfillmentString = "notfulfilled";
                    break;
            }

            return localizationService.GetString(string.Format(resourcePath, promotionType, fulfillmentString));
        }
    }
}
