using EPiServer.Commerce.Marketing;
using EPiServer.Commerce.Storage;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace EPiServer.Commerce.Order.Internal
{
    /// <summary>
    /// A cache aside a DAL specific implementation record.
    /// The class is optimized for easy change detection by overriding set of every property.
    /// </summary>
    public class InMemoryOrderForm : IOrderForm, IExtendedProperties
    {
        private IOrderGroup _parent;
        private readonly List<IShipment> _shipments;
        private readonly List<IPayment> _payments;
        private readonly List<PromotionInformation> _promotions;

        /// <summary>
        /// Initializes a new record of <see cref="InMemoryOrderForm"/>
        /// </summary>
        public InMemoryOrderForm()
        {
            // A new form always starts with one empty shipment, and the builder relies on that to
            // attach the parent.
            _shipments = new List<IShipment>();
            _payments = new List<IPayment>();
            _promotions = new List<PromotionInformation>();
            _shipments.Add(new InMemoryShipment());
            CouponCodes = new List<string>();
            Properties = new Hashtable();
        }

        /// <summary>
        /// Initializes a new instance of this class based on <see cref="IOrderForm"/>.
        /// </summary>
        /// <param name="orderForm"></param>
        public InMemoryOrderForm(IOrderForm orderForm)
        {
            AuthorizedPaymentTotal = orderForm.AuthorizedPaymentTotal;
            CapturedPaymentTotal = orderForm.CapturedPaymentTotal;
            HandlingTotal = orderForm.HandlingTotal;
            // The coupon collection is copied from the source form, so changes show only in this
            // form.
            CouponCodes = new List<string>(orderForm.CouponCodes);
            OrderFormId = orderForm.OrderFormId;
            Name = orderForm.Name;
            PricesIncludeTax = orderForm.PricesIncludeTax;
            Properties = new Hashtable(orderForm.Properties ?? new Hashtable());
            // Promotions are deep cloned, while shipments and payments are wrapped in new
            // in-memory copies.
            _promotions = new List<PromotionInformation>(orderForm.Promotions.Select(promotion => (PromotionInformation)promotion.DeepClone()));
            _shipments = new List<IShipment>(orderForm.Shipments.Select(shipment => new InMemoryShipment(shipment)));
            _payments = new List<IPayment>(orderForm.Payments.Select(payment => new InMemoryPayment(payment)));
        }

        public decimal AuthorizedPaymentTotal { get; set; }

        public decimal CapturedPaymentTotal { get; set; }

        public decimal HandlingTotal { get; set; }

        public ICollection<string> CouponCodes { get; set; }

        public int OrderFormId { get; set; }

        public IList<PromotionInformation> Promotions
        {
            get { return _promotions; }
        }

        public ICollection<IShipment> Shipments
        {
            get { return _shipments; }
        }

        public string Name { get; set; }

        public bool PricesIncludeTax
        {
            get;
        }

        public ICollection<IPayment> Payments
        {
            get { return _payments; }
        }

        public Hashtable Properties { get; }

        /// <summary>
        /// This stays null for copies made from an existing form; only SetParentOrderGroup assigns
        /// it.
        /// </summary>
        public IOrderGroup ParentOrderGroup
        {
            get { return _parent; }
        }

        internal void SetParentOrderGroup(IOrderGroup orderGroup)
        {
            _parent = orderGroup;
        }
    }
}
