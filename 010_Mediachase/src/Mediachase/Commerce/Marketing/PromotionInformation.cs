using System;
using System.Collections.Generic;
using System.Linq;

namespace Mediachase.Commerce.Marketing
{
    /// <summary>
    /// Provides structure for capturing the necessary informations to retrace a promotion after
    /// the promotion has entered "non-active" state due to promotion campaign either has ended, budget exceeded, etc.
    /// </summary>
    [Serializable]
    public class PromotionInformation : ICloneable
    {
        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        public string Description { get; set; }

        /// <summary>
        /// Gets the saved amount, equals the total savings of this <see cref="PromotionInformation"/>.
        /// </summary>
        /// <value>The saved amount.</value>
        public decimal SavedAmount
        {
            // Sum of order-level, item-level and shipment-level savings; a missing part adds
            // nothing. Example: order 5, entries 2 and 3, shipment 1 give 11.
            get
            {
                var savedAmount = decimal.Zero;

                if (OrderForm != null)
                {
                    savedAmount += OrderForm.SavedAmount;
                }

                if (Entries != null)
                {
                    savedAmount += Entries.Sum(e => e.SavedAmount);
                }

                if (Shipments != null)
                {
                    savedAmount += Shipments.Sum(s => s.SavedAmount);
                }

                return savedAmount;
            }
        }

        /// <summary>
        /// Gets or sets the type of the reward.
        /// </summary>
        /// <value>The type of the reward.</value>
        public RewardType RewardType { get; set; }

        /// <summary>
        /// Gets or sets the type of the discount.
        /// </summary>
        /// <value>The type of the discount.</value>
        public DiscountType DiscountType { get; set; }

        /// <summary>
        /// Gets or sets the promotion GUID.
        /// </summary>
        /// <value>The promotion GUID.</value>
        public Guid PromotionGuid { get; set; }

        /// <summary>
        /// Gets or sets the entries.
        /// </summary>
        /// <value>The entries.</value>
        public List<PromotionInformationEntry> Entries { get; set; }

        /// <summary>
        /// Gets or sets the shipments.
        /// </summary>
        /// <value>The shipments.</value>
        public List<PromotionInformationShipment> Shipments { get; set; }

        /// <summary>
        /// Gets or sets the order form.
        /// </summary>
        /// <value>The order form.</value>
        public PromotionInformationOrderForm OrderForm { get; set; }

        /// <summary>
        /// Gets or sets the order form id.
        /// </summary>
        /// <value>The order form id.</value>
        public int OrderFormId { get; set; }

        /// <summary>
        /// Gets or sets additional information about the promotion. This should contain everything necessary
        /// to completely restore promotion dialog, campaign name, which reward it was etc.
        /// </summary>
        /// <value>The additional information.</value>
        public string AdditionalInformation { get; set; }

        /// <summary>
        /// Gets or sets the coupon code.
        /// </summary>
        /// <value>The coupon code.</value>
        public string CouponCode { get; set; }

        /// <summary>
        /// Gets or sets the visitor group this promotion is linked to.
        /// </summary>
        /// <value>The visitor group.</value>
        public Guid? VisitorGroup { get; set; }

        /// <summary>
        /// Gets or sets the customer id.
        /// </summary>
        /// <value>The customer id.</value>
        public Guid CustomerId { get; set; }
        
        /// <summary>
        /// Gets or sets a value indicating whether this instance is redeemed.
        /// </summary>
        /// <value><c>true</c> if this instance is redeemed; otherwise, <c>false</c>.</value>
        public bool IsRedeemed { get; set; }

        /// <summary>
        /// Creates a new object that is a copy of this promotion information
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // Shallow copy: Entries, Shipments and OrderForm stay shared, so ClearSavedAmount on
            // the clone also zeroes the original's amounts.
            return (PromotionInformation)MemberwiseClone();
        }

        /// <summary>
        /// Clears the saved amount values. To be used when entering discount amounts as this promotion information
        /// is combined with the rest.
        /// </summary>
        public void ClearSavedAmount()
        {
            // Only the amounts are zeroed; entries and shipments stay in place.
            if (Entries != null)
            {
                foreach (PromotionInformationEntry entry in Entries)
                {
                    entry.SavedAmount = decimal.Zero;
                }
            }

            if (Shipments != null)
            {
                foreach (PromotionInformationShipment shipment in Shipments)
                {
                    shipment.SavedAmount = decimal.Zero;
                }
            }

            if (OrderForm != null)
            {
                OrderForm.SavedAmount = decimal.Zero;
            }
        }
    }
}
