using Mediachase.Commerce;
using Mediachase.Commerce.Orders;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using EPiServer.Commerce.Storage;

namespace EPiServer.Commerce.Order.Internal
{
    /// <summary>
    /// A cache aside a DAL specific implementation record.
    /// The class is optimized for easy change detection by overriding set of every property.
    /// </summary>
    public class InMemoryOrderGroup : IOrderGroup, IExtendedProperties, IOrderGroupCalculatedAmount
    {
        private readonly List<IOrderForm> _orderForms;

        public InMemoryOrderGroup(IOrderGroup orderGroup)
        {
            Currency = orderGroup.Currency;
            CustomerId = orderGroup.CustomerId;
            OrderLink = orderGroup.OrderLink;
            MarketId = orderGroup.MarketId;
            MarketName = orderGroup.MarketName;
            PricesIncludeTax = orderGroup.PricesIncludeTax;
            Name = orderGroup.Name;
            Notes = orderGroup.Notes;
            OrderStatus = orderGroup.OrderStatus;
            Organization = orderGroup.Organization;
            Created = orderGroup.Created;
            Modified = orderGroup.Modified;

            // SiteId is read through reflection because IOrderGroup does not declare it; a source
            // without the property gives null.
            SiteId = orderGroup.GetType().GetProperty("SiteId", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance)?.GetValue(orderGroup)?.ToString();
            Properties = new Hashtable(orderGroup.Properties ?? new Hashtable());

            // Cached tax totals are carried over only when the source tracks them; otherwise they
            // stay at zero and false.
            if (orderGroup is IOrderGroupCalculatedAmount cal)
            {
                ((IOrderGroupCalculatedAmount)this).TaxTotal = cal.TaxTotal;
                ((IOrderGroupCalculatedAmount)this).IsTaxTotalUpToDate = cal.IsTaxTotalUpToDate;
            }

            // The forms are copied, but their parent group is not set to this instance.
            _orderForms = new List<IOrderForm>(orderGroup.Forms.Select(form => new InMemoryOrderForm(form)));
        }

        public InMemoryOrderGroup(IMarket market, Currency currency)
        {
            Currency = currency;
            Properties = new Hashtable();
            Notes = new List<IOrderNote>();
            MarketId = market.MarketId;
            MarketName = market.MarketName;
            PricesIncludeTax = market.PricesIncludeTax;
            // A group built from a market always starts with one form holding one shipment.
            _orderForms = new List<IOrderForm>(new IOrderForm[] { new InMemoryOrderForm() });
        }

        public System.DateTime Created { get; }

        /// <summary>
        /// Gets or sets the currency code to use for the order.
        /// </summary>
        public Currency Currency { get; set; }

        /// <summary>
        /// Gets or sets the customer id for the order.
        /// </summary>
        public System.Guid CustomerId { get; set; }

        public ICollection<IOrderForm> Forms
        {
            get { return _orderForms; }
        }

#pragma warning disable 612,618
        /// <summary>
        /// Gets or sets the Market entity which is associated with this instance of purchase order.
        /// </summary>
        [System.Obsolete("This property is no longer used. Use IMarketService to get the market from MarketId instead. Will remain at least until May 2019.")]
        public IMarket Market { get; set; }
#pragma warning restore 612,618

        /// <summary>
        /// Gets or sets the market ID.
        /// </summary>
        public MarketId MarketId { get; set; }

        /// <summary>
        /// Gets or sets the market name.
        /// </summary>
        public string MarketName { get; set; }

        /// <summary>
        /// Gets or sets whether the prices include tax.
        /// </summary>
        public bool PricesIncludeTax { get; set; }

        /// <summary>
        /// Gets the last modified datetime.
        /// </summary>
        public System.DateTime? Modified { get; }

        /// <summary>
        /// Gets or sets the name of the cart.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the site id.
        /// </summary>
        public string SiteId { get; set; }

        /// <summary>
        /// Get a list of OrderNotes from the database through this collection
        /// </summary>
        public ICollection<IOrderNote> Notes { get; }

        /// <summary>
        /// Gets or sets the primary key of the purchase order - OrderReference, can be uses to get the PurchaseOrder instance.
        /// </summary>
        public OrderReference OrderLink { get; set; }

        /// <summary>
        /// Gets or sets the order status.
        /// </summary>
        public OrderStatus OrderStatus { get; set; }

        /// <summary>
        /// Gets or sets the organization.
        /// </summary>
        public System.Guid? Organization { get; set; }

        /// <summary>
        /// Gets the details object associated with this cart.
        /// </summary>
        public Hashtable Properties { get; }

        bool IOrderGroupCalculatedAmount.IsTaxTotalUpToDate { get; set; }

        decimal IOrderGroupCalculatedAmount.TaxTotal { get; set; }
    }
}
