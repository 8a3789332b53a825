/*
 * Serializable record of one shipment's discount under a promotion, saved with a length-capped
 * address name; Clone returns a shallow copy.
 */
using System;

namespace EPiServer.Commerce.Marketing
{
    [Serializable]
    public class PromotionInformationShipment
    {
        public Guid ShippingMethodId { get; set; }
        public string OrderAddressName { get; set; }
        public string ShippingMethodName { get; set; }
        public decimal SavedAmount { get; set; }

        internal object Clone()
        {
            return MemberwiseClone();
        }
    }
}
