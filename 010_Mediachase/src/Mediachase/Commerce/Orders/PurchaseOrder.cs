using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Mediachase.Commerce.Storage;
using Mediachase.Data.Provider;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Linq;
using EPiServer.Framework.Localization;
using Mediachase.MetaDataPlus.Configurator;
using Mediachase.MetaDataPlus;
using System.Runtime.Serialization;
using EPiServer.Commerce.Order;
using Mediachase.Commerce.Orders.Internal;
using Mediachase.Commerce.Orders.Managers;

namespace Mediachase.Commerce.Orders
{
    /// <summary>
    /// Represents applied purchase
    /// </summary>
    [Serializable]
    public class PurchaseOrder : OrderGroup, IPurchaseOrder, IDeepCloneable
    {
        /// <summary>
        /// The parent order group id field
        /// </summary>
        private const string ParentOrderGroupIdField = "ParentOrderGroupId";
        /// <summary>
        /// The tracking number field
        /// </summary>
        private const string TrackingNumberField = "TrackingNumber";
        /// <summary>
        /// The expiration date field
        /// </summary>
        private const string ExpirationDateField = "ExpirationDate";
        /// <summary>
        /// The observable return order forms
        /// </summary>
        private MetaStorageObservableCollection<IReturnOrderForm, OrderForm> _observableReturnOrderForms;

        /// <summary>
        /// Initializes a new instance of the <see cref="PurchaseOrder"/> class.
        /// </summary>
        /// <param name="customerId">The customer id.</param>
        /// <param name="reader">The reader.</param>
        internal PurchaseOrder(Guid customerId, IDataReader reader) : base(customerId, OrderContext.Current.PurchaseOrderMetaClass, reader)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PurchaseOrder"/> class.
        /// </summary>
        /// <param name="customerId">The customer id.</param>
        public PurchaseOrder(Guid customerId) : base(customerId, OrderContext.Current.PurchaseOrderMetaClass)
        {
            // Unlike the protected constructor, this one sets ParentOrderGroupId explicitly rather
            // than through the default-value provider.
            Initialize(true);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PurchaseOrder"/> class.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <remarks>This constructor is public for serialization purposes only, a <see cref="PurchaseOrder"/> object should be created using the <see cref="OrderContext"/>.</remarks>
        public PurchaseOrder(IDataReader reader) : base(OrderContext.Current.PurchaseOrderMetaClass, reader)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PurchaseOrder"/> class.
        /// </summary>
        protected PurchaseOrder() : base(OrderContext.Current.PurchaseOrderMetaClass, GetDefaultValue)
        {
            Initialize(false);
        }

        /// <summary>
        /// Gets the default value.
        /// </summary>
        /// <param name="fieldName">Name of the field.</param>
        /// <returns>System.Object.</returns>
        private static object GetDefaultValue(string fieldName)
        {
            // Only ParentOrderGroupId defaults to 0 for the protected constructor. Every other
            // field defaults to null.
            if (PurchaseOrder.ParentOrderGroupIdField.Equals(fieldName))
            {
                return 0;
            }

            return null;
        }

        protected PurchaseOrder(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            ReturnOrderForms = (OrderFormCollection)info.GetValue("ReturnOrderForms", typeof(OrderFormCollection));
            // The collection was just replaced, so the observable wrapper is rebuilt over it.
            InitializeReturnOrderForms();
            // When deserializing for a clone, SetParent is skipped and the forms are not attached
            // to this order.
            if (context.State == StreamingContextStates.Clone)
                return;
            ReturnOrderForms.SetParent(this);
        }

        /// <summary>
        /// Initializes the specified set fields.
        /// </summary>
        /// <param name="setFields">if set to <c>true</c> [set fields].</param>
        private void Initialize(bool setFields)
        {
            ExchangeOrderNumberMethod = GenerateExchangeOrderNumber;
            if (setFields)
            {
                ParentOrderGroupId = 0;
            }
        }

        /// <summary>
        /// Finds the purchase orders that match the search, in the page its options give.
        /// </summary>
        /// <param name="search">The search, with its parameters and options.</param>
        /// <param name="totalRecords">The number of all matching purchase orders.</param>
        public static PurchaseOrder[] Search(Mediachase.Commerce.Orders.Search.OrderSearch search, out int totalRecords)
        {
            if (search == null)
            {
                throw new ArgumentNullException(nameof(search));
            }

            return OrderContext.Current.Search<PurchaseOrder>(search.SearchParameters ?? new Mediachase.Commerce.Orders.Search.OrderSearchParameters(), search.SearchOptions ?? new Mediachase.Commerce.Orders.Search.OrderSearchOptions(), out totalRecords);
        }

        /// <summary>
        /// Gets or sets the exchange order number method.
        /// </summary>
        /// <value>The exchange order number method.</value>
        [XmlIgnore]
        public Func<OrderGroup, string> ExchangeOrderNumberMethod { get; set; }

        /// <summary>
        /// Gets or sets the parent order group id.
        /// </summary>
        /// <value>The parent order group id.</value>
        public int ParentOrderGroupId
        {
            get
            {
                return GetInt(PurchaseOrder.ParentOrderGroupIdField);
            }
            set
            {
                this[PurchaseOrder.ParentOrderGroupIdField] = value;
            }
        }

        /// <summary>
        /// Gets or sets the tracking number.
        /// </summary>
        /// <value>The tracking number.</value>
        public string TrackingNumber
        {
            get
            {
                return GetString(TrackingNumberField);
            }
            set
            {
                this[TrackingNumberField] = value;
            }
        }

        /// <summary>
        /// Gets or sets the expiration date.
        /// </summary>
        /// <value>The expiration date.</value>
        public DateTime ExpirationDate
        {
            get
            {
                return GetDateTime(ExpirationDateField);
            }
            set
            {
                this[ExpirationDateField] = value;
            }
        }

        /// <summary>
        /// Gets the return order forms.
        /// </summary>
        /// <value>The return order forms.</value>
        public OrderFormCollection ReturnOrderForms
        {
            get;
            private set;
        }

        /// <summary>
        /// Initializes the specified customer id.
        /// </summary>
        /// <param name="customerId">The customer id.</param>
        protected override void Initialize(Guid customerId)
        {
            // The return forms and their wrapper are created before base initialization runs, so
            // they already exist during it.
            ReturnOrderForms = new OrderFormCollection(this);
            InitializeReturnOrderForms();
            base.Initialize(customerId);
        }

        /// <summary>
        /// Loads the specified row.
        /// </summary>
        /// <param name="row">The row.</param>
        internal override void Load(DataRow row)
        {
            base.Load(row);
            // The observable view is reset after every load, as it is after every save.
            _observableReturnOrderForms.Reset();
        }

        /// <summary>
        /// Saves all modifications. If overridden, the base method must be called.
        /// </summary>
        public override void AcceptChanges()
        {
            // Complete is reached only when the contact update, the base save and the return-form
            // save all succeed without throwing.
            using (TransactionScope transaction = new TransactionScope())
            {
                // Update customer's last order date
                if (this.ObjectState == MetaObjectState.Added)
                {
                    var customer = Customers.CustomerContext.Current.GetContactById(CustomerId);

                    // A missing contact is skipped, and the order is still saved.
                    if (customer != null)
                    {
                        customer.LastOrder = DateTime.UtcNow;
                        customer.SaveChanges();
                    }
                }

                base.AcceptChanges();

                // For a deleted order, the return forms are not saved separately.
                if (this.ObjectState != MetaObjectState.Deleted)
                {
                    // AcceptChanges for returns
                    ReturnOrderForms.AcceptChanges();
                }
                transaction.Complete();
            }

            // The view is reset and events are raised only after the transaction scope is
            // disposed. If the save throws, no event is raised.
            _observableReturnOrderForms.Reset();

            // The state after saving decides which event fires: deleted or updated.
            if (this.ObjectState == MetaObjectState.Deleted)
            {
                OrderContext.Current.RaiseOrderGroupDeletedEvent(this, new OrderGroupEventArgs(this.OrderGroupId, OrderGroupEventType.PurchaseOrder));
            }
            else
            {
                OrderContext.Current.RaiseOrderGroupUpdatedEvent(this, new OrderGroupEventArgs(this.OrderGroupId, OrderGroupEventType.PurchaseOrder));
            }
        }
        /// <summary>
        /// Populates the collections.
        /// </summary>
        /// <param name="tables">The tables.</param>
        /// <param name="filter">The filter.</param>
        protected override void PopulateCollections(DataTableCollection tables, string filter)
        {
            // This must run before the base call, because it strips the return-form rows that the
            // base would otherwise read.
            LoadReturnOrderForms(tables, filter);

            base.PopulateCollections(tables, filter);
        }

        /// <summary>
        /// Loads the return order forms.
        /// </summary>
        /// <param name="tables">The tables.</param>
        /// <param name="filter">The filter.</param>
        private void LoadReturnOrderForms(DataTableCollection tables, string filter)
        {
            DataRow[] rows = DataHelper.GetDataRows(tables["OrderForm"], filter);

            List<DataRow> lockedRows = new List<DataRow>();

            foreach (DataRow row in rows)
            {
                string name = row["Name"] as string;
                // A form counts as a return form only when its Name equals OrderForm.ReturnName,
                // ignoring case. All other rows are left for the base class.
                if (OrderForm.ReturnName.Equals(name, StringComparison.OrdinalIgnoreCase))
                {
                    OrderForm form = (OrderForm)OrderContext.Current.OrderFormClassInfo.CreateInstance();
                    form.Load(row);
                    form.LoadMetaFields(OrderContext.MetaDataContext);
                    form.PopulateCollectionsInternal(tables, filter);

                    lockedRows.Add(row);
                    ReturnOrderForms.Add(form);
                }
            }

            // Remove locked rows
            foreach (DataRow row in lockedRows)
            {
                // Return-form rows are removed from the shared OrderForm table so that
                // base.PopulateCollections, which runs next, does not load them again as regular
                // order forms.
                tables["OrderForm"].Rows.Remove(row);
            }
        }

        /// <summary>
        /// Generates the exchange order number.
        /// </summary>
        /// <param name="orderGroup">The order group.</param>
        /// <returns>System.String.</returns>
        private static string GenerateExchangeOrderNumber(OrderGroup orderGroup)
        {
            // Next(100, 999) excludes the upper bound, so this is always three digits from 100 to
            // 998. For example, OrderGroupId 42 with a draw of 517 gives "EO42517".
            string rand = new Random().Next(100, 999).ToString();

            return $"EO{orderGroup.OrderGroupId}{rand}";
        }

        /// <summary>
        /// Gets the object data.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
                throw new ArgumentNullException("info");

            base.GetObjectData(info, context);
            // The key must match the one read back in the serialization constructor.
            info.AddValue("ReturnOrderForms", ReturnOrderForms, typeof(OrderFormCollection));
        }

        #region IDeepCloneable Members
        /// <summary>
        /// Internal interface, do not use.
        /// </summary>
        object IDeepCloneable.DeepClone()
        {
            return DeepCloneImplementation();
        }

        /// <summary>
        /// Called by derived types to create copies of themselves.
        /// </summary>
        /// <returns>A copy of the object.</returns>
        protected override object DeepCloneImplementation()
        {
            PurchaseOrder copy = (PurchaseOrder)base.DeepCloneImplementation();

            // The copy gets its own collection and a deep clone of each form, so it shares no
            // return forms with the original.
            copy.ReturnOrderForms = new OrderFormCollection(copy);
            foreach (OrderForm form in (ReturnOrderForms))
            {
                copy.ReturnOrderForms.Add((OrderForm)form.DeepClone());
            }

            // The wrapper must point at the copy's new collection, not at the original's.
            copy.InitializeReturnOrderForms();
            return copy;
        }
        #endregion

        #region IXmlSerializable Members

        /// <summary>
        /// Generates an object from its XML representation.
        /// </summary>
        /// <param name="reader">The <see cref="T:System.Xml.XmlReader"></see> stream from which the object is deserialized.</param>
        public override void ReadXml(XmlReader reader)
        {
            // The input is buffered into a document so the base class and the return-form pass can
            // each read it.
            XDocument doc = GetXDocument(reader);
            base.ReadXml(doc.CreateReader());

            // Any existing return forms are discarded. Only forms found under the ReturnOrderForms
            // element remain.
            ReturnOrderForms = new OrderFormCollection(this);

            foreach (var child in GetChildElements(doc, "ReturnOrderForms"))
            {
                var form = new OrderForm();
                form.ReadXml(child.CreateReader());
                ReturnOrderForms.Add(form);
            }

            InitializeReturnOrderForms();
        }

        /// <summary>
        /// Converts an object into its XML representation.
        /// </summary>
        /// <param name="writer">The <see cref="T:System.Xml.XmlWriter"></see> stream to which the object is serialized.</param>
        public override void WriteXml(XmlWriter writer)
        {
            if (writer == null)
                throw new ArgumentNullException("writer");

            // The xsd and xsi namespace prefixes are declared on the root before the base content
            // is written.
            writer.WriteAttributeString("xmlns", "xsd", null, "http://www.w3.org/2001/XMLSchema");
            writer.WriteAttributeString("xmlns", "xsi", null, "http://www.w3.org/2001/XMLSchema-instance");
            base.WriteXml(writer);

            writer.WriteStartElement("ReturnOrderForms");
            // Only OrderForm items are written. Items of any other type are skipped.
            foreach (OrderForm form in ReturnOrderForms.OfType<OrderForm>())
            {
                form.WriteXml(writer);
            }
            writer.WriteEndElement();
        }

        #endregion

        #region IPurchaseOrder Members
        /// <summary>
        /// The document number. Must be unique and mandatory.
        /// </summary>
        string IPurchaseOrder.OrderNumber
        {
            get
            {
                // On the interface, OrderNumber is stored in TrackingNumber.
                return TrackingNumber;
            }
            set
            {
                TrackingNumber = value;
            }
        }

        /// <summary>
        /// The expiration date. Optional.
        /// </summary>
        DateTime? IPurchaseOrder.ExpirationDate
        {
            get
            {
                // DateTime.MaxValue stands for "no expiration". A stored MaxValue reads back as
                // null, so explicitly setting MaxValue also reads back as null.
                if (ExpirationDate == DateTime.MaxValue)
                    return null;
                return ExpirationDate;
            }
            set
            {
                // Null is stored as DateTime.MaxValue, the value the getter maps back to null.
                if (!value.HasValue)
                    ExpirationDate = DateTime.MaxValue;
                else
                    ExpirationDate = value.Value;
            }
        }

        /// <summary>
        /// A list of return forms for returns, including any Exchanges if they exist.
        /// </summary>
        ICollection<IReturnOrderForm> IPurchaseOrder.ReturnForms
        {
            // The interface exposes the observable wrapper's items rather than ReturnOrderForms
            // itself.
            get { return this._observableReturnOrderForms.Items; }
        }

        /// <summary>
        /// Initializes the _observable return order forms.
        /// </summary>
        private void InitializeReturnOrderForms()
        {
            // The wrapper is built over the current ReturnOrderForms instance, so it is rebuilt
            // whenever that property is reassigned.
            _observableReturnOrderForms = new MetaStorageObservableCollection<IReturnOrderForm, OrderForm>(this.ReturnOrderForms);
        }        
        #endregion
    }
}
