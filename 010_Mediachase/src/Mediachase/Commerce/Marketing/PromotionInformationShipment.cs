using System;

namespace Mediachase.Commerce.Marketing
{
    /// <summary>
    /// This would usually only exist on the <see cref="PromotionInformation"/>, however it is technically allowed to have a combination
    /// of order level and shipping level rewards in which case one campaign/promotion can end up with multiple <see cref="PromotionInformationShipment"/>.
    /// </summary>
    [Serializable]
    public class PromotionInformationShipment
    {
        /// <summary>
        /// Gets or sets the shipping method id.
        /// </summary>
        /// <value>The shipping method id.</value>
        public Guid ShippingMethodId { get; set; }

        /// <summary>
        /// Gets or sets the name of the order address.
        /// </summary>
        /// <value>The name of the order address.</value>
        public string OrderAddressName { get; set; }

        /// <summary>
        /// Gets or sets the name of the shipping method.
        /// </summary>
        /// <value>The name of the shipping method.</value>
        public string ShippingMethodName { get; set; }

        /// <summary>
        /// Gets or sets the saved amount.
        /// </summary>
        /// <value>The saved amount.</value>
        public decimal SavedAmount { get; set; }
    }
}
