/*
 * Copies a return order form into memory so it can be worked on without touching the source. The
 * constructor copies scalar fields and the property table, and rebuilds promotions, shipments and
 * payments as new objects. The parent order group is not taken from the source. It is set later
 * through SetParentOrderGroup, which also passes it on to the in-memory shipments, and until then
 * ParentOrderGroup returns null.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using EPiServer.Commerce.Marketing;
using Mediachase.Commerce.Orders;

namespace EPiServer.Commerce.Order.Internal
{
    /// <summary>
    /// Presents an order form that only works in-memory and doesn't support being persisted into the database
    /// </summary>
    public class InMemoryReturnOrderForm : IReturnOrderForm
    {
        /// <summary>
        /// Null after construction; only SetParentOrderGroup assigns it.
        /// </summary>
        private InMemoryOrderGroup _parent;

        private readonly List<IShipment> _shipments;
        private readonly List<IPayment> _payments;
        private readonly List<PromotionInformation> _promotions;

        /// <summary>
        /// Creates an instance of <see cref="InMemoryReturnOrderForm"/>.
        /// </summary>
        /// <param name="returnForm"></param>
        public InMemoryReturnOrderForm(IReturnOrderForm returnForm)
        {
            AuthorizedPaymentTotal = returnForm.AuthorizedPaymentTotal;
            CapturedPaymentTotal = returnForm.CapturedPaymentTotal;
            HandlingTotal = returnForm.HandlingTotal;
            // The coupon code collection is the source's instance rather than a copy, so changes
            // to its contents show on both forms. The setter can replace it.
            CouponCodes = returnForm.CouponCodes;
            OrderFormId = returnForm.OrderFormId;
            Name = returnForm.Name;
            PricesIncludeTax = returnForm.PricesIncludeTax;
            // Entries go into a new table, so key changes stay local, while values are shared with
            // the source. A null source table becomes an empty one.
            Properties = new Hashtable(returnForm.Properties ?? new Hashtable());
            OriginalOrderFormId = returnForm.OriginalOrderFormId;
            ExchangeOrderGroupId = returnForm.ExchangeOrderGroupId;
            ReturnAuthCode = returnForm.ReturnAuthCode;
            RMANumber = returnForm.RMANumber;
            ReturnType = returnForm.ReturnType;
            ReturnComment = returnForm.ReturnComment;
            Status = returnForm.Status;

            // DeepClone gives each promotion fresh entry and order form objects. Calling
            // ClearSavedAmount or changing saved amounts on this copy therefore leaves the
            // source's entries and order form amounts unchanged.
            _promotions = new List<PromotionInformation>(returnForm.Promotions.Select(promotion => (PromotionInformation)promotion.DeepClone()));
            // Shipments and payments become new in-memory instances built from each source item.
            // Each copied shipment still carries the source shipment's parent order group until
            // SetParentOrderGroup replaces it.
            _shipments = new List<IShipment>(returnForm.Shipments.Select(shipment => new InMemoryShipment(shipment)));
            _payments = new List<IPayment>(returnForm.Payments.Select(payment => new InMemoryPayment(payment)));
        }

        /// <inheritdoc />
        public decimal AuthorizedPaymentTotal { get; set; }
        /// <inheritdoc />
        public decimal CapturedPaymentTotal { get; set; }
        /// <inheritdoc />
        public decimal HandlingTotal { get; set; }
        /// <inheritdoc />
        public ICollection<string> CouponCodes { get; set; }
        /// <inheritdoc />
        public int OrderFormId { get; set; }
        /// <inheritdoc />
        public IList<PromotionInformation> Promotions => _promotions;
        /// <inheritdoc />
        public ICollection<IShipment> Shipments => _shipments;
        /// <inheritdoc />
        public string Name { get; set; }
        /// <inheritdoc />
        public bool PricesIncludeTax { get; }
        /// <inheritdoc />
        public ICollection<IPayment> Payments => _payments;
        /// <inheritdoc />
        public Hashtable Properties { get; }
        /// <inheritdoc />
        public int? OriginalOrderFormId { get; set; }
        /// <inheritdoc />
        public int? ExchangeOrderGroupId { get; set; }
        /// <inheritdoc />
        public string ReturnAuthCode { get; set; }
        /// <inheritdoc />
        public string RMANumber { get; set; }
        /// <inheritdoc />
        public string ReturnType { get; set; }
        /// <inheritdoc />
        public string ReturnComment { get; set; }
        /// <inheritdoc />
        public ReturnFormStatus Status { get; set; }
        /// <inheritdoc />
        public IOrderGroup ParentOrderGroup => _parent;

        /// <summary>
        /// Sets the parent for this form and for every InMemoryShipment currently in Shipments.
        /// Shipments of other types added to the collection are skipped by OfType and keep their
        /// own parent. Shipments added after this call are not updated, so it must run again after
        /// adding in-memory shipments.
        /// </summary>
        internal void SetParentOrderGroup(InMemoryOrderGroup orderGroup)
        {
            _parent = orderGroup;
            foreach (var shipment in Shipments.OfType<InMemoryShipment>())
            {
                shipment.SetParentOrderGroup(orderGroup);
            }
        }
    }
}
