using System;
using System.Data;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using EPiServer.Commerce.Order;
using EPiServer.Commerce.Order.Internal;
using Mediachase.MetaDataPlus.Configurator;

namespace Mediachase.Commerce.Orders
{
    /// <summary>
    /// An address of an order group, named so that shipments and payments can refer to it.
    /// </summary>
    [Serializable]
    public class OrderAddress : OrderStorageBase, IOrderAddress, IShippingOrderAddress
    {
        #region Field names
        internal const string OrderGroupAddressIdField = "OrderGroupAddressId";
        internal const string OrderGroupIdField = "OrderGroupId";
        #endregion

        private OrderGroup _parent;
        private static int _newOrderGroupAddressId;

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="OrderAddress"/> class of the configured meta class.
        /// </summary>
        public OrderAddress() : this(OrderContext.Current.OrderAddressMetaClass)
        {
        }

        /// <summary>
        /// Initializes a new order address with the values of a customer address.
        /// </summary>
        public OrderAddress(Mediachase.Commerce.Customers.CustomerAddress address) : this()
        {
            Mediachase.Commerce.Customers.CustomerAddress.CopyCustomerAddressToOrderAddress(address, this);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OrderAddress"/> class of the given meta class.
        /// </summary>
        /// <param name="metaClass">The meta class.</param>
        protected OrderAddress(MetaClass metaClass) : base(metaClass)
        {
            this[OrderGroupAddressIdField] = NewOrderGroupAddressId();
        }

        /// <summary>
        /// Loads an address from a data reader row.
        /// </summary>
        protected OrderAddress(MetaClass metaClass, IDataReader reader) : base(metaClass, reader)
        {
        }

        protected OrderAddress(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the address id: until it is saved, a negative id of its own, as the back office's address lists tell the
        /// new addresses they add to an order apart ("OA" and the id).
        /// </summary>
        public int OrderGroupAddressId
        {
            get { return GetInt(OrderGroupAddressIdField); }
        }

        /// <summary>
        /// Gets or sets the id of the order group.
        /// </summary>
        public int OrderGroupId
        {
            get { return GetInt(OrderGroupIdField); }
            set { this[OrderGroupIdField] = value; }
        }

        /// <summary>
        /// Gets the order group the address belongs to.
        /// </summary>
        [XmlIgnore]
        [Newtonsoft.Json.JsonIgnore]
        public OrderGroup Parent
        {
            get { return _parent; }
        }

        /// <summary>
        /// Gets or sets the name the address is referred to by.
        /// </summary>
        public string Name
        {
            get { return GetString("Name"); }
            set { this["Name"] = value; }
        }

        public string FirstName { get { return GetString("FirstName"); } set { this["FirstName"] = value; } }

        public string LastName { get { return GetString("LastName"); } set { this["LastName"] = value; } }

        public string Organization { get { return GetString("Organization"); } set { this["Organization"] = value; } }

        public string Line1 { get { return GetString("Line1"); } set { this["Line1"] = value; } }

        public string Line2 { get { return GetString("Line2"); } set { this["Line2"] = value; } }

        public string City { get { return GetString("City"); } set { SetTaxField("City", value); } }

        public string State { get { return GetString("State"); } set { this["State"] = value; } }

        public string CountryCode { get { return GetString("CountryCode"); } set { SetTaxField("CountryCode", value); } }

        public string CountryName { get { return GetString("CountryName"); } set { this["CountryName"] = value; } }

        public string PostalCode { get { return GetString("PostalCode"); } set { SetTaxField("PostalCode", value); } }

        public string RegionCode { get { return GetString("RegionCode"); } set { SetTaxField("RegionCode", value); } }

        public string RegionName { get { return GetString("RegionName"); } set { this["RegionName"] = value; } }

        public string DaytimePhoneNumber { get { return GetString("DaytimePhoneNumber"); } set { this["DaytimePhoneNumber"] = value; } }

        public string EveningPhoneNumber { get { return GetString("EveningPhoneNumber"); } set { this["EveningPhoneNumber"] = value; } }

        public string FaxNumber { get { return GetString("FaxNumber"); } set { this["FaxNumber"] = value; } }

        public string Email { get { return GetString("Email"); } set { this["Email"] = value; } }

        /// <summary>
        /// Gets or sets when the address was created.
        /// </summary>
        public DateTime Created { get { return GetDateTime("Created"); } set { this["Created"] = value; } }

        /// <summary>
        /// Gets or sets when the address was last changed.
        /// </summary>
        public DateTime Modified { get { return GetDateTime("Modified"); } set { this["Modified"] = value; } }
        #endregion

        #region Methods
        /// <summary>
        /// Gets the table the address is stored in.
        /// </summary>
        protected override string StorageTableName
        {
            get { return "OrderGroupAddress"; }
        }

        /// <summary>
        /// Gets the identity field of the storage table.
        /// </summary>
        protected override string StorageIdField
        {
            get { return OrderGroupAddressIdField; }
        }

        /// <summary>
        /// Points the address at its order group.
        /// </summary>
        public void SetParent(OrderGroup orderGroup)
        {
            _parent = orderGroup;
        }

        /// <summary>
        /// Marks the address as not saved yet, so that saving inserts a copy of it.
        /// </summary>
        internal override void MarkAsNew()
        {
            base.MarkAsNew();
            this[OrderGroupAddressIdField] = NewOrderGroupAddressId();
        }

        /// <summary>
        /// Sets a field that the tax depends on; a change makes the shipments at this address work their amounts out again.
        /// </summary>
        private void SetTaxField(string field, string value)
        {
            bool changed = GetString(field) != value;
            this[field] = value;
            if (changed)
            {
                ShippingAddressChanged();
            }
        }

        /// <summary>
        /// Clears the cached amounts of the shipment linked to the address and of each shipment of the order group
        /// that ships to it.
        /// </summary>
        public void ShippingAddressChanged()
        {
            ((IShippingOrderAddress)this).Shipment?.ResetUpToDateFlags();
            foreach (Shipment shipment in _parent?.OrderForms.Cast<OrderForm>().SelectMany(form => form.Shipments.Cast<Shipment>()) ?? Enumerable.Empty<Shipment>())
            {
                if (shipment.ShippingAddressId == Name)
                {
                    shipment.ResetUpToDateFlags();
                }
            }
        }

        private static int NewOrderGroupAddressId()
        {
            return System.Threading.Interlocked.Decrement(ref _newOrderGroupAddressId);
        }

        /// <summary>
        /// Saves the address under its order group.
        /// </summary>
        public override void AcceptChanges()
        {
            if (_parent != null)
            {
                OrderGroupId = _parent.OrderGroupId;
            }
            base.AcceptChanges();
        }
        #endregion

        #region IOrderAddress Members
        string IOrderAddress.Id
        {
            get { return Name; }
            set { Name = value; }
        }

        IShipmentCalculatedAmount IShippingOrderAddress.Shipment { get; set; }
        #endregion
    }
}
