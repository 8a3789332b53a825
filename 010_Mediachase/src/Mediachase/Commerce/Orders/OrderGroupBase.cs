using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using EPiServer.Commerce.Order;
using EPiServer.Commerce.Order.Internal;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Markets;
using Mediachase.Commerce.Storage;
using Mediachase.MetaDataPlus;
using Mediachase.MetaDataPlus.Configurator;
using Mediachase.Data.Provider;

namespace Mediachase.Commerce.Orders
{
    /// <summary>
    /// The base of carts, purchase orders and payment plans: the customer, the totals, the order forms, the
    /// addresses and the notes of one order.
    /// </summary>
    /// <remarks>Kept in OrderGroupBase.cs, since OrderGroup.cs holds the left-out copy of the interface.</remarks>
    [Serializable]
    public abstract class OrderGroup : OrderStorageBase, IOrderGroup, IOrderGroupCalculatedAmount
    {
        #region Field names
        internal const string OrderGroupIdField = "OrderGroupId";
        internal const string NameField = "Name";
        internal const string CustomerIdField = "CustomerId";
        internal const string CustomerNameField = "CustomerName";
        internal const string CustomerEmailField = "CustomerEmail";
        internal const string AddressIdField = "AddressId";
        internal const string ProviderIdField = "ProviderId";
        internal const string StatusField = "Status";
        internal const string BillingCurrencyField = "BillingCurrency";
        internal const string MarketIdField = "MarketId";
        internal const string MarketNameField = "MarketName";
        internal const string PricesIncludeTaxField = "PricesIncludeTax";
        internal const string OrganizationField = "Organization";
        internal const string OwnerField = "Owner";
        internal const string OwnerOrgField = "OwnerOrg";
        internal const string InstanceIdField = "InstanceId";
        internal const string TotalField = "Total";
        internal const string SubTotalField = "SubTotal";
        internal const string ShippingTotalField = "ShippingTotal";
        internal const string HandlingTotalField = "HandlingTotal";
        internal const string TaxTotalField = "TaxTotal";
        internal const string CreatedField = "Created";
        internal const string ModifiedField = "Modified";
        #endregion

        [NonSerialized]
        private MetaStorageObservableCollection<IOrderForm, OrderForm> _observableForms;
        private bool _isTaxTotalUpToDate;

        #region Constructors
        /// <summary>
        /// Loads an order group of the customer from a data reader row.
        /// </summary>
        internal OrderGroup(Guid customerId, MetaClass metaClass, IDataReader reader) : base(metaClass, reader)
        {
            Initialize(customerId);
        }

        /// <summary>
        /// Creates a new order group for the customer.
        /// </summary>
        protected OrderGroup(Guid customerId, MetaClass metaClass) : base(metaClass)
        {
            Initialize(customerId);
            this[CreatedField] = DateTime.UtcNow;
        }

        /// <summary>
        /// Loads an order group from a data reader row.
        /// </summary>
        protected OrderGroup(MetaClass metaClass, IDataReader reader) : base(metaClass, reader)
        {
            Initialize(CustomerId);
        }

        /// <summary>
        /// Creates a new order group whose fields start with the values of the callback.
        /// </summary>
        protected OrderGroup(MetaClass metaClass, Func<string, object> getFieldValue) : base(metaClass, getFieldValue)
        {
            Initialize(CustomerId);
            this[CreatedField] = DateTime.UtcNow;
        }

        protected OrderGroup(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            OrderForms = (OrderFormCollection)info.GetValue("OrderForms", typeof(OrderFormCollection));
            OrderAddresses = (OrderAddressCollection)info.GetValue("OrderAddresses", typeof(OrderAddressCollection));
            OrderNotes = (OrderNoteCollection)info.GetValue("OrderNotes", typeof(OrderNoteCollection)) ?? new OrderNoteCollection(this);
            InitializeForms();
            // A clone is attached by whoever asked for it.
            if (context.State != StreamingContextStates.Clone)
            {
                SetParent(this);
            }
        }
        #endregion

        #region Initialization
        /// <summary>
        /// Creates the empty collections of the customer's order group.
        /// </summary>
        /// <param name="customerId">The customer id.</param>
        protected virtual void Initialize(Guid customerId)
        {
            if (GetGuid(CustomerIdField) != customerId)
            {
                this[CustomerIdField] = customerId;
            }
            OrderForms = new OrderFormCollection(this);
            OrderAddresses = new OrderAddressCollection(this);
            OrderNotes = new OrderNoteCollection(this);
            InitializeForms();
        }

        /// <summary>
        /// Takes the fields, forms and addresses of another order group, such as the cart a purchase order is
        /// made from; the id, the meta class and the notes stay this group's own.
        /// </summary>
        /// <param name="orderGroup">The order group to copy.</param>
        public virtual void Initialize(OrderGroup orderGroup)
        {
            if (orderGroup == null)
            {
                throw new ArgumentNullException("orderGroup");
            }

            foreach (System.Collections.DictionaryEntry entry in orderGroup.Properties)
            {
                var name = (string)entry.Key;
                if (name.Equals(OrderGroupIdField, StringComparison.OrdinalIgnoreCase) || name.Equals("MetaClassId", StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                this[name] = entry.Value;
            }

            this[CreatedField] = DateTime.UtcNow;

            OrderForms = new OrderFormCollection(this);
            foreach (OrderForm form in orderGroup.OrderForms)
            {
                form.MarkAsNew();
                OrderForms.Add(form);
            }

            OrderAddresses = new OrderAddressCollection(this);
            foreach (OrderAddress address in orderGroup.OrderAddresses)
            {
                address.MarkAsNew();
                OrderAddresses.Add(address);
            }

            InitializeForms();
        }

        /// <summary>
        /// Points the collections and their items at the order group.
        /// </summary>
        /// <param name="orderGroup">The order group.</param>
        public void SetParent(OrderGroup orderGroup)
        {
            OrderForms.SetParent(orderGroup);
            OrderAddresses.SetParent(orderGroup);
            OrderNotes.SetParent(orderGroup);
        }

        private void InitializeForms()
        {
            _observableForms = new MetaStorageObservableCollection<IOrderForm, OrderForm>(OrderForms);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the order group id, 0 until it is saved.
        /// </summary>
        public int OrderGroupId
        {
            get { return GetInt(OrderGroupIdField); }
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        public string Name
        {
            get { return GetString(NameField); }
            set { this[NameField] = value; }
        }

        /// <summary>
        /// Gets or sets the customer id.
        /// </summary>
        public Guid CustomerId
        {
            get { return GetGuid(CustomerIdField); }
            set { this[CustomerIdField] = value; }
        }

        /// <summary>
        /// Gets or sets the name of the customer.
        /// </summary>
        public string CustomerName
        {
            get { return GetString(CustomerNameField); }
            set { this[CustomerNameField] = value; }
        }

        /// <summary>
        /// Gets or sets the e-mail address of the customer.
        /// </summary>
        public string CustomerEmail
        {
            get { return GetString(CustomerEmailField); }
            set { this[CustomerEmailField] = value; }
        }

        /// <summary>
        /// Gets or sets the name of the billing address.
        /// </summary>
        public string AddressId
        {
            get { return GetString(AddressIdField); }
            set { this[AddressIdField] = value; }
        }

        /// <summary>
        /// Gets or sets the provider id.
        /// </summary>
        public string ProviderId
        {
            get { return GetString(ProviderIdField); }
            set { this[ProviderIdField] = value; }
        }

        /// <summary>
        /// Gets or sets the status, the name of an <see cref="Orders.OrderStatus"/>.
        /// </summary>
        public string Status
        {
            get { return GetString(StatusField); }
            set { this[StatusField] = value; }
        }

        /// <summary>
        /// Gets or sets the currency code.
        /// </summary>
        public string BillingCurrency
        {
            get { return GetString(BillingCurrencyField); }
            set { this[BillingCurrencyField] = value; }
        }

        /// <summary>
        /// Gets or sets the market id.
        /// </summary>
        public MarketId MarketId
        {
            get { return new MarketId(GetString(MarketIdField) ?? string.Empty); }
            set { this[MarketIdField] = value.Value; }
        }

        /// <summary>
        /// Gets or sets the market name.
        /// </summary>
        public string MarketName
        {
            get { return GetString(MarketNameField); }
            set { this[MarketNameField] = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the prices include tax.
        /// </summary>
        public bool PricesIncludeTax
        {
            get { return GetBool(PricesIncludeTaxField); }
            set { this[PricesIncludeTaxField] = value; }
        }

        /// <summary>
        /// Gets or sets the owner.
        /// </summary>
        public string Owner
        {
            get { return GetString(OwnerField); }
            set { this[OwnerField] = value; }
        }

        /// <summary>
        /// Gets or sets the owner organization.
        /// </summary>
        public string OwnerOrg
        {
            get { return GetString(OwnerOrgField); }
            set { this[OwnerOrgField] = value; }
        }

        /// <summary>
        /// Gets or sets the id of the site the order was placed on.
        /// </summary>
        public string SiteId
        {
            get { return GetString("SiteId"); }
            set { this["SiteId"] = value; }
        }

        /// <summary>
        /// Gets or sets the instance id.
        /// </summary>
        public Guid InstanceId
        {
            get { return GetGuid(InstanceIdField); }
            set { this[InstanceIdField] = value; }
        }

        /// <summary>
        /// Gets or sets the total.
        /// </summary>
        public decimal Total
        {
            get { return GetDecimal(TotalField); }
            set { this[TotalField] = value; }
        }

        /// <summary>
        /// Gets or sets the sub total.
        /// </summary>
        public decimal SubTotal
        {
            get { return GetDecimal(SubTotalField); }
            set { this[SubTotalField] = value; }
        }

        /// <summary>
        /// Gets or sets the shipping total.
        /// </summary>
        public decimal ShippingTotal
        {
            get { return GetDecimal(ShippingTotalField); }
            set { this[ShippingTotalField] = value; }
        }

        /// <summary>
        /// Gets or sets the handling total.
        /// </summary>
        public decimal HandlingTotal
        {
            get { return GetDecimal(HandlingTotalField); }
            set { this[HandlingTotalField] = value; }
        }

        /// <summary>
        /// Gets or sets the tax total.
        /// </summary>
        public decimal TaxTotal
        {
            get { return GetDecimal(TaxTotalField); }
            set { this[TaxTotalField] = value; }
        }

        /// <summary>
        /// Gets or sets when the order group was created.
        /// </summary>
        public DateTime Created
        {
            get { return GetDateTime(CreatedField); }
            set { this[CreatedField] = value; }
        }

        /// <summary>
        /// Gets when the order group was last saved, or null.
        /// </summary>
        public DateTime? Modified
        {
            get { return GetNullableDateTime(ModifiedField); }
        }

        /// <summary>
        /// Gets the order forms.
        /// </summary>
        public OrderFormCollection OrderForms { get; private set; }

        /// <summary>
        /// Gets the addresses.
        /// </summary>
        public OrderAddressCollection OrderAddresses { get; private set; }

        /// <summary>
        /// Gets or sets the notes.
        /// </summary>
        public OrderNoteCollection OrderNotes { get; set; }

        /// <summary>
        /// Gets or sets the method that makes the order number of a purchase order made from this group.
        /// </summary>
        [XmlIgnore]
        public Func<OrderGroup, string> OrderNumberMethod { get; set; }
        #endregion

        #region Methods
        /// <summary>
        /// Gets the table the order group is stored in.
        /// </summary>
        protected override string StorageTableName
        {
            get { return "OrderGroup"; }
        }

        /// <summary>
        /// Gets the identity field of the storage table.
        /// </summary>
        protected override string StorageIdField
        {
            get { return OrderGroupIdField; }
        }

        /// <summary>
        /// Makes an order number from the order group id and a random number, e.g. "PO42517".
        /// </summary>
        /// <param name="orderGroup">The order group.</param>
        public string GenerateOrderNumber(OrderGroup orderGroup)
        {
            string rand = new Random().Next(100, 999).ToString();
            return $"PO{orderGroup.OrderGroupId}{rand}";
        }

        /// <summary>
        /// Marks the group and everything it holds for deletion.
        /// </summary>
        public override void Delete()
        {
            foreach (OrderForm form in OrderForms)
            {
                form.Delete();
            }
            foreach (OrderAddress address in OrderAddresses)
            {
                address.Delete();
            }
            base.Delete();
        }

        /// <summary>
        /// Saves the group, then its forms, addresses and notes.
        /// </summary>
        public override void AcceptChanges()
        {
            if (ObjectState == MetaObjectState.Deleted)
            {
                // The parts go before the group they belong to.
                OrderForms.AcceptChanges();
                OrderAddresses.AcceptChanges();
                OrderNotes.Clear();
                OrderNotes.AcceptChanges();
                base.AcceptChanges();
                return;
            }

            this[ModifiedField] = DateTime.UtcNow;
            base.AcceptChanges();
            OrderForms.SetParent(this);
            OrderAddresses.SetParent(this);
            OrderForms.AcceptChanges();
            OrderAddresses.AcceptChanges();
            OrderNotes.SetParent(this);
            OrderNotes.AcceptChanges();
            _observableForms.Reset();
        }

        /// <summary>
        /// Loads the fields from a row.
        /// </summary>
        internal override void Load(DataRow row)
        {
            base.Load(row);
            _observableForms?.Reset();
        }

        /// <summary>
        /// Loads the order forms and addresses of this group from the tables of a loaded order.
        /// </summary>
        /// <param name="tables">The tables.</param>
        /// <param name="filter">The filter that selects the rows of this group.</param>
        protected virtual void PopulateCollections(DataTableCollection tables, string filter)
        {
            if (tables.Contains("OrderForm"))
            {
                foreach (DataRow row in DataHelper.GetDataRows(tables["OrderForm"], filter))
                {
                    OrderForm form = (OrderForm)OrderContext.Current.OrderFormClassInfo.CreateInstance();
                    form.Load(row);
                    form.LoadMetaFields(OrderContext.MetaDataContext);
                    form.PopulateCollectionsInternal(tables, filter);
                    OrderForms.Add(form);
                }
            }

            if (tables.Contains("OrderGroupAddress"))
            {
                foreach (DataRow row in DataHelper.GetDataRows(tables["OrderGroupAddress"], filter))
                {
                    OrderAddress address = new OrderAddress();
                    address.Load(row);
                    address.LoadMetaFields(OrderContext.MetaDataContext);
                    OrderAddresses.Add(address);
                }
            }

            _observableForms.Reset();
        }

        /// <summary>
        /// Loads the collections of this group from the tables of a loaded order.
        /// </summary>
        internal void PopulateCollectionsInternal(DataTableCollection tables, string filter)
        {
            PopulateCollections(tables, filter);
        }

        /// <summary>
        /// Writes the forms and addresses inside the object element.
        /// </summary>
        protected override void WriteChildXml(XmlWriter writer)
        {
            WriteCollectionXml(writer, "OrderForms", OrderForms);
            WriteCollectionXml(writer, "OrderAddresses", OrderAddresses);
        }

        /// <summary>
        /// Reads the fields, forms and addresses.
        /// </summary>
        protected override void ReadXml(XDocument doc)
        {
            base.ReadXml(doc);
            OrderForms = new OrderFormCollection(this);
            foreach (var child in GetChildElements(doc, "OrderForms"))
            {
                var form = new OrderForm();
                form.ReadXml(child.CreateReader());
                OrderForms.Add(form);
            }
            OrderAddresses = new OrderAddressCollection(this);
            foreach (var child in GetChildElements(doc, "OrderAddresses"))
            {
                var address = new OrderAddress();
                address.ReadXml(child.CreateReader());
                OrderAddresses.Add(address);
            }
            InitializeForms();
        }

        /// <summary>
        /// Copies the group with its own copies of the forms, addresses and notes.
        /// </summary>
        protected override object DeepCloneImplementation()
        {
            OrderGroup copy = (OrderGroup)base.DeepCloneImplementation();
            copy.OrderForms = new OrderFormCollection(copy);
            foreach (OrderForm form in OrderForms)
            {
                copy.OrderForms.Add((OrderForm)form.DeepClone());
            }
            copy.OrderAddresses = new OrderAddressCollection(copy);
            foreach (OrderAddress address in OrderAddresses)
            {
                copy.OrderAddresses.Add((OrderAddress)address.DeepClone());
            }
            copy.OrderNotes = new OrderNoteCollection(copy);
            copy.OrderNotes.AddRange(OrderNotes);
            copy.InitializeForms();
            return copy;
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
                throw new ArgumentNullException("info");

            base.GetObjectData(info, context);
            info.AddValue("OrderForms", OrderForms, typeof(OrderFormCollection));
            info.AddValue("OrderAddresses", OrderAddresses, typeof(OrderAddressCollection));
            info.AddValue("OrderNotes", OrderNotes, typeof(OrderNoteCollection));
        }
        #endregion

        #region IOrderGroup Members
        OrderReference IOrderGroup.OrderLink
        {
            get { return new OrderReference(OrderGroupId, Name, CustomerId, GetType()); }
        }

        ICollection<IOrderForm> IOrderGroup.Forms
        {
            get { return _observableForms.Items; }
        }

        ICollection<IOrderNote> IOrderGroup.Notes
        {
            get { return new OrderNoteView(OrderNotes); }
        }

        [Obsolete("This property is no longer used. Use IMarketService to get the market from MarketId instead. Will remain at least until May 2019.")]
        IMarket IOrderGroup.Market
        {
            get { return ServiceLocator.Current.GetInstance<IMarketService>().GetMarket(MarketId); }
            set
            {
                MarketId = value == null ? MarketId.Empty : value.MarketId;
                MarketName = value?.MarketName;
            }
        }

        Guid? IOrderGroup.Organization
        {
            get
            {
                Guid organization;
                return Guid.TryParse(OwnerOrg, out organization) ? organization : null;
            }
            set { OwnerOrg = value?.ToString(); }
        }

        OrderStatus IOrderGroup.OrderStatus
        {
            get
            {
                OrderStatus status;
                return OrderStatus.TryParse(Status, out status) ? status : null;
            }
            set { Status = value?.ToString(); }
        }

        Currency IOrderGroup.Currency
        {
            get { return string.IsNullOrEmpty(BillingCurrency) ? Currency.Empty : new Currency(BillingCurrency); }
            set { BillingCurrency = value.IsEmpty ? null : value.CurrencyCode; }
        }
        #endregion

        #region IOrderGroupCalculatedAmount Members
        bool IOrderGroupCalculatedAmount.IsTaxTotalUpToDate
        {
            get { return _isTaxTotalUpToDate; }
            set { _isTaxTotalUpToDate = value; }
        }

        decimal IOrderGroupCalculatedAmount.TaxTotal
        {
            get { return TaxTotal; }
            set { TaxTotal = value; }
        }
        #endregion

        /// <summary>
        /// Shows the notes of an order group as <see cref="IOrderNote"/>s; notes added must be <see cref="OrderNote"/>s.
        /// </summary>
        private class OrderNoteView : ICollection<IOrderNote>
        {
            private readonly OrderNoteCollection _notes;

            public OrderNoteView(OrderNoteCollection notes)
            {
                _notes = notes;
            }

            public int Count => _notes.Count;

            public bool IsReadOnly => false;

            public void Add(IOrderNote item) => _notes.Add((OrderNote)item);

            public void Clear() => _notes.Clear();

            public bool Contains(IOrderNote item) => item is OrderNote note && _notes.Contains(note);

            public void CopyTo(IOrderNote[] array, int arrayIndex) => _notes.Cast<IOrderNote>().ToList().CopyTo(array, arrayIndex);

            public bool Remove(IOrderNote item) => item is OrderNote note && _notes.Remove(note);

            public IEnumerator<IOrderNote> GetEnumerator() => _notes.Cast<IOrderNote>().GetEnumerator();

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
        }

        /// <summary>
        /// Tells whether the user may edit the order group: no one holds its edit lock, or the user does.
        /// </summary>
        /// <param name="orderGroupId">The order group id.</param>
        /// <param name="userId">The contact id of the user.</param>
        public static bool CanEdit(int orderGroupId, Guid userId)
        {
            Guid? lockUserId;
            return !Managers.OrderGroupLockManager.IsOrderGroupLocked(orderGroupId, out lockUserId) || lockUserId == userId;
        }

        /// <summary>
        /// Drops the changes not saved: the payments added to the order forms since the order group was loaded or
        /// saved are taken off them again.
        /// </summary>
        /// <param name="context">The meta-data context.</param>
        public void RejectChanges(MetaDataContext context)
        {
            foreach (OrderForm form in OrderForms)
            {
                foreach (Payment payment in form.Payments.ToArray())
                {
                    if (payment.ObjectState == MetaObjectState.Added)
                    {
                        form.Payments.Remove(payment);
                    }
                }
            }
        }
    }
}
