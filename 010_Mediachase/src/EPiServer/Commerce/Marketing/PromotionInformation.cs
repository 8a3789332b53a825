using System;
using System.Collections.Generic;
using System.Linq;

namespace EPiServer.Commerce.Marketing
{
    /// <summary>
    /// The class representing properties of an applied promotion in CSR.
    /// </summary>
    [Serializable]
    public class PromotionInformation : ICloneable
    {
        /// <summary>
        /// Gets or sets the promotion name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the promotion description.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets the total amount that a customer will save.
        /// </summary>
        public decimal SavedAmount
        {
            // Sums the order form, line item and shipment savings, treating a null part as zero.
            // Example: form 5, entries 2 and 3, shipment 1 give 11.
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
        /// Gets or sets the RewardType.
        /// </summary>
        public RewardType RewardType { get; set; }

        /// <summary>
        /// Gets or sets the DiscountType.
        /// </summary>
        public DiscountType DiscountType { get; set; }

        /// <summary>
        /// Gets or sets the Promotion identifier.
        /// </summary>
        public Guid PromotionGuid { get; set; }

        /// <summary>
        /// Gets or sets the collection of line items (including dependents) that were affected by the promotion
        /// </summary>
        public List<PromotionInformationEntry> Entries { get; set; }

        /// <summary>
        /// Gets or sets the collection of shipments that were affected by the promotion.
        /// </summary>
        public List<PromotionInformationShipment> Shipments { get; set; }

        /// <summary>
        /// Gets or sets the properties of the cart or purchase order that was affected by the promotion. Return order form does not support cart or purchase order discount.
        /// </summary>
        public PromotionInformationOrderForm OrderForm { get; set; }

        /// <summary>
        /// Gets or sets the id of the order form that the promotion is applied to.
        /// </summary>
        public int OrderFormId { get; set; }

        /// <summary>
        /// Gets or sets the additional information about the promotion.
        /// </summary>
        public string AdditionalInformation { get; set; }

        /// <summary>
        /// Gets or sets the coupon code used by the promotion if the promotion required a coupon code.
        /// </summary>
        public string CouponCode { get; set; }

        /// <summary>
        /// Gets or sets the identifier of the visitor group that the promotion is targeted at.
        /// </summary>
        public Guid? VisitorGroup { get; set; }

        /// <summary>
        /// Gets or sets the customer identifier who can user the promotion if the promotion is targeted at.
        /// </summary>
        public Guid CustomerId { get; set; }

        /// <summary>
        /// Return true if the promotion is completed.
        /// </summary>
        public bool IsRedeemed { get; set; }

        internal bool IsReturnOrderForm { get; set; }

        /// <inheritdoc />
        public object Clone() => MemberwiseClone();

        /// <summary>
        /// Resets the amount that a customer will save to zero.
        /// </summary>
        public void ClearSavedAmount()
        {
            // Sets every stored saved amount to zero while keeping the entries, shipments and
            // form, so SavedAmount then returns zero.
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

        /// <summary>
        /// Copies each entry, shipment and the order form, so saved amounts can change on the copy
        /// alone; null parts stay null.
        /// </summary>
        internal object DeepClone()
        {
            var promotionInformation = (PromotionInformation) Clone();
            promotionInformation.Entries = Entries?.Select(entry => (PromotionInformationEntry) entry.Clone()).ToList();
            promotionInformation.OrderForm = OrderForm == null ? null : (PromotionInformationOrderForm) OrderForm.Clone();
            promotionInformation.Shipments = Shipments?.Select(shipment => (PromotionInformationShipment) shipment.Clone()).ToList();

            return promotionInformation;
        }
    }

    /// <summary>
    /// The class representing line item entry information of a promotion in CSR.
    /// </summary>
    [Serializable]
    public class PromotionInformationEntry
    {
        /// <summary>
        /// Gets or sets the code of the line item.
        /// </summary>
        public string EntryCode { get; set; }

        /// <summary>
        /// Gets or sets the amount that a customer will save if they add the specified quantity and the promotion is applied.
        /// </summary>
        public decimal SavedAmount { get; set; }

        /// <summary>
        /// A shallow copy is enough here because the entry holds only a string and a decimal.
        /// </summary>
        internal object Clone() => MemberwiseClone();
    }

    /// <summary>
    /// The class representing total amount that a customer will save if the promotion is applied in CSR.
    /// </summary>
    [Serializable]
    public class PromotionInformationOrderForm
    {
        /// <summary>
        /// Gets or sets the amount that can be saved from the order form if the promotion is applied.
        /// </summary>
        public decimal SavedAmount { get; set; }

        internal object Clone() => MemberwiseClone();
    }
}
