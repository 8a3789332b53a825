using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using EPiServer.Commerce.Marketing;
using EPiServer.Commerce.Order;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Storage;
using Mediachase.MetaDataPlus;
using Mediachase.MetaDataPlus.Configurator;

namespace Mediachase.Commerce.Orders
{
    /// <summary>
    /// An order form: the line items, shipments, payments and totals of one part of an order; a form named
    /// <see cref="ReturnName"/> is a return form.
    /// </summary>
    /// <remarks>Kept in OrderFormBase.cs, since OrderForm.cs holds the left-out copy of the interface.</remarks>
    [Serializable]
    public class OrderForm : OrderStorageBase, IOrderForm, IReturnOrderForm
    {
        /// <summary>
        /// The name of the default order form.
        /// </summary>
        public const string DefaultName = "Default";

        /// <summary>
        /// The name of a return form.
        /// </summary>
        public const string ReturnName = "Return";

        #region Field names
        internal const string OrderFormIdField = "OrderFormId";
        internal const string OrderGroupIdField = "OrderGroupId";
        internal const string NameField = "Name";
        internal const string BillingAddressIdField = "BillingAddressId";
        internal const string DiscountAmountField = "DiscountAmount";
        internal const string SubTotalField = "SubTotal";
        internal const string ShippingTotalField = "ShippingTotal";
        internal const string HandlingTotalField = "HandlingTotal";
        internal const string TaxTotalField = "TaxTotal";
        internal const string TotalField = "Total";
        internal const string StatusField = "Status";
        internal const string ProviderIdField = "ProviderId";
        internal const string ReturnCommentField = "ReturnComment";
        internal const string ReturnTypeField = "ReturnType";
        internal const string ReturnAuthCodeField = "ReturnAuthCode";
        internal const string RMANumberField = "RMANumber";
        internal const string OrigOrderFormIdField = "OrigOrderFormId";
        internal const string ExchangeOrderGroupIdField = "ExchangeOrderGroupId";
        internal const string AuthorizedPaymentTotalField = "AuthorizedPaymentTotal";
        internal const string CapturedPaymentTotalField = "CapturedPaymentTotal";
        internal const string CreatorIdField = "CreatorId";
        #endregion

        private OrderGroup _parent;
        [NonSerialized]
        private MetaStorageObservableCollection<IShipment, Shipment> _observableShipments;
        [NonSerialized]
        private MetaStorageObservableCollection<IPayment, Payment> _observablePayments;
        private List<PromotionInformation> _promotions = new List<PromotionInformation>();
        private List<string> _couponCodes = new List<string>();

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="OrderForm"/> class of the configured meta class.
        /// </summary>
        public OrderForm() : this(OrderContext.Current.OrderFormMetaClass)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OrderForm"/> class of the given meta class.
        /// </summary>
        /// <param name="metaClass">The meta class.</param>
        protected OrderForm(MetaClass metaClass) : base(metaClass)
        {
            Initialize();
            Name = DefaultName;
            Created = DateTime.UtcNow;
        }

        /// <summary>
        /// Loads an order form from a data reader row.
        /// </summary>
        protected OrderForm(MetaClass metaClass, IDataReader reader) : base(metaClass, reader)
        {
            Initialize();
        }

        protected OrderForm(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            LineItems = (LineItemCollection)info.GetValue("LineItems", typeof(LineItemCollection));
            Shipments = (ShipmentCollection)info.GetValue("Shipments", typeof(ShipmentCollection));
            Payments = (PaymentCollection)info.GetValue("Payments", typeof(PaymentCollection));
            Discounts = (OrderFormDiscountCollection)info.GetValue("Discounts", typeof(OrderFormDiscountCollection));
            InitializeObservables();
            if (context.State != StreamingContextStates.Clone)
            {
                SetParent(_parent);
            }
        }

        private void Initialize()
        {
            LineItems = new LineItemCollection(this);
            Shipments = new ShipmentCollection(this);
            Payments = new PaymentCollection(this);
            Discounts = new OrderFormDiscountCollection(this);
            InitializeObservables();
        }

        private void InitializeObservables()
        {
            _observableShipments = new MetaStorageObservableCollection<IShipment, Shipment>(Shipments);
            _observablePayments = new MetaStorageObservableCollection<IPayment, Payment>(Payments);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the order form id, 0 until it is saved.
        /// </summary>
        public int OrderFormId
        {
            get { return GetInt(OrderFormIdField); }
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
        /// Gets the order group the form belongs to.
        /// </summary>
        [XmlIgnore]
        [Newtonsoft.Json.JsonIgnore]
        public OrderGroup Parent
        {
            get { return _parent; }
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
        /// Gets or sets the name of the billing address.
        /// </summary>
        public string BillingAddressId
        {
            get { return GetString(BillingAddressIdField); }
            set { this[BillingAddressIdField] = value; }
        }

        /// <summary>
        /// Gets or sets the discount amount.
        /// </summary>
        public decimal DiscountAmount
        {
            get { return GetDecimal(DiscountAmountField); }
            set { this[DiscountAmountField] = value; }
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
        /// Gets or sets the total.
        /// </summary>
        public decimal Total
        {
            get { return GetDecimal(TotalField); }
            set { this[TotalField] = value; }
        }

        /// <summary>
        /// Gets or sets the status; for a return form the name of a <see cref="ReturnFormStatus"/>.
        /// </summary>
        public string Status
        {
            get { return GetString(StatusField); }
            set { this[StatusField] = value; }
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
        /// Gets or sets the return comment.
        /// </summary>
        public string ReturnComment
        {
            get { return GetString(ReturnCommentField); }
            set { this[ReturnCommentField] = value; }
        }

        /// <summary>
        /// Gets or sets the return type, such as "Refund".
        /// </summary>
        public string ReturnType
        {
            get { return GetString(ReturnTypeField); }
            set { this[ReturnTypeField] = value; }
        }

        /// <summary>
        /// Gets or sets the return authorization code.
        /// </summary>
        public string ReturnAuthCode
        {
            get { return GetString(ReturnAuthCodeField); }
            set { this[ReturnAuthCodeField] = value; }
        }

        /// <summary>
        /// Gets or sets the return merchandise authorization number.
        /// </summary>
        public string RMANumber
        {
            get { return GetString(RMANumberField); }
            set { this[RMANumberField] = value; }
        }

        /// <summary>
        /// Gets or sets the id of the form a return form returns items of.
        /// </summary>
        public int? OrigOrderFormId
        {
            get { return GetNullableInt(OrigOrderFormIdField); }
            set { this[OrigOrderFormIdField] = value; }
        }

        /// <summary>
        /// Gets or sets the id of the exchange order of a return form.
        /// </summary>
        public int? ExchangeOrderGroupId
        {
            get { return GetNullableInt(ExchangeOrderGroupIdField); }
            set { this[ExchangeOrderGroupIdField] = value; }
        }

        /// <summary>
        /// Gets or sets the authorized payment total.
        /// </summary>
        public decimal AuthorizedPaymentTotal
        {
            get { return GetDecimal(AuthorizedPaymentTotalField); }
            set { this[AuthorizedPaymentTotalField] = value; }
        }

        /// <summary>
        /// Gets or sets the captured payment total.
        /// </summary>
        public decimal CapturedPaymentTotal
        {
            get { return GetDecimal(CapturedPaymentTotalField); }
            set { this[CapturedPaymentTotalField] = value; }
        }

        /// <summary>
        /// Gets or sets the id of the contact who created the form.
        /// </summary>
        public string CreatorId
        {
            get { return GetString(CreatorIdField); }
            set { this[CreatorIdField] = value; }
        }

        /// <summary>
        /// Gets or sets when the form was created.
        /// </summary>
        public DateTime Created
        {
            get { return GetDateTime("Created"); }
            set { this["Created"] = value; }
        }

        /// <summary>
        /// Gets or sets when the form was last changed.
        /// </summary>
        public DateTime Modified
        {
            get { return GetDateTime("Modified"); }
            set { this["Modified"] = value; }
        }

        /// <summary>
        /// Gets or sets who last changed the form.
        /// </summary>
        public string ModifierId
        {
            get { return GetString("ModifierId"); }
            set { this["ModifierId"] = value; }
        }

        /// <summary>
        /// Gets the line items.
        /// </summary>
        public LineItemCollection LineItems { get; private set; }

        /// <summary>
        /// Gets the shipments.
        /// </summary>
        public ShipmentCollection Shipments { get; private set; }

        /// <summary>
        /// Gets the payments.
        /// </summary>
        public PaymentCollection Payments { get; private set; }

        /// <summary>
        /// Gets the discounts.
        /// </summary>
        [Obsolete("Use promotion system in EPiServer.Commerce.Marketing instead. Will be removed in a future major release, but not earlier than August 2018.")]
        public OrderFormDiscountCollection Discounts { get; private set; }

        /// <summary>
        /// Gets or sets the method that makes the RMA number of a return form; by default "RMA" and a random number.
        /// </summary>
        [XmlIgnore]
        public Func<OrderForm, string> ReturnFormNumberMethod { get; set; } = GenerateReturnFormNumber;
        #endregion

        #region Methods
        /// <summary>
        /// Gets the table the order form is stored in.
        /// </summary>
        protected override string StorageTableName
        {
            get { return "OrderForm"; }
        }

        /// <summary>
        /// Gets the identity field of the storage table.
        /// </summary>
        protected override string StorageIdField
        {
            get { return OrderFormIdField; }
        }

        /// <summary>
        /// Points the form and its items at the order group.
        /// </summary>
        /// <param name="orderGroup">The order group.</param>
        internal void SetParent(OrderGroup orderGroup)
        {
            _parent = orderGroup;
            if (orderGroup != null && orderGroup.OrderGroupId != 0)
            {
                OrderGroupId = orderGroup.OrderGroupId;
            }
            LineItems.SetParent(this);
            Shipments.SetParent(this);
            Payments.SetParent(this);
            Discounts.SetParent(this);
        }

        /// <summary>
        /// Sets the order group of a form not yet added to it.
        /// </summary>
        /// <param name="orderGroup">The order group.</param>
        internal void SetParentOrderGroup(OrderGroup orderGroup)
        {
            SetParent(orderGroup);
        }

        /// <summary>
        /// Takes the payments again after the payment collection changed.
        /// </summary>
        internal void ResetPayments()
        {
            _observablePayments.Reset();
        }

        /// <summary>
        /// Marks the form and its items as not saved yet, so that saving inserts copies of them.
        /// </summary>
        internal override void MarkAsNew()
        {
            base.MarkAsNew();
            this[OrderFormIdField] = 0;
            foreach (LineItem lineItem in LineItems)
            {
                lineItem.MarkAsNew();
            }
            foreach (Shipment shipment in Shipments)
            {
                shipment.MarkAsNew();
            }
            foreach (Payment payment in Payments)
            {
                payment.MarkAsNew();
            }
        }

        /// <summary>
        /// Marks the form and its items for deletion.
        /// </summary>
        public override void Delete()
        {
            foreach (LineItem lineItem in LineItems)
            {
                lineItem.Delete();
            }
            foreach (Shipment shipment in Shipments)
            {
                shipment.Delete();
            }
            foreach (Payment payment in Payments)
            {
                payment.Delete();
            }
            base.Delete();
        }

        /// <summary>
        /// Saves the form, then its line items, shipments, payments and promotions.
        /// </summary>
        public override void AcceptChanges()
        {
            if (ObjectState == MetaObjectState.Deleted)
            {
                // The parts go before the form they belong to.
                LineItems.AcceptChanges();
                Shipments.AcceptChanges();
                Payments.AcceptChanges();
                ServiceLocator.Current.GetInstance<PromotionInformationRepository>().Delete(OrderFormId);
                base.AcceptChanges();
                return;
            }
            if (_parent != null)
            {
                OrderGroupId = _parent.OrderGroupId;
            }
            base.AcceptChanges();
            LineItems.AcceptChanges();
            Shipments.AcceptChanges();
            Payments.AcceptChanges();
            SavePromotions();
            _observableShipments.Reset();
            _observablePayments.Reset();
        }

        /// <summary>
        /// Saves the promotions of the form in place of those stored for it, under the order's customer; a return form's
        /// are kept apart from the redemptions.
        /// </summary>
        private void SavePromotions()
        {
            var repository = ServiceLocator.Current.GetInstance<PromotionInformationRepository>();
            if (_promotions.Count == 0)
            {
                repository.Delete(OrderFormId);
                return;
            }
            repository.Save(_promotions.Select(promotion =>
            {
                var saved = (PromotionInformation)promotion.Clone();
                saved.OrderFormId = OrderFormId;
                saved.CustomerId = _parent?.CustomerId ?? promotion.CustomerId;
                saved.IsReturnOrderForm = ReturnName.Equals(Name, StringComparison.OrdinalIgnoreCase);
                return saved;
            }).ToList());
        }

        /// <summary>
        /// Loads the line items, shipments, payments and promotions of this form from the tables of a loaded order.
        /// </summary>
        /// <param name="tables">The tables.</param>
        /// <param name="filter">The filter that selects the rows of the order group.</param>
        internal void PopulateCollectionsInternal(DataTableCollection tables, string filter)
        {
            string formFilter = string.Format(CultureInfo.InvariantCulture, "{0}OrderFormId = {1}", string.IsNullOrEmpty(filter) ? string.Empty : "(" + filter + ") AND ", OrderFormId);

            if (tables.Contains("LineItem"))
            {
                foreach (DataRow row in DataHelper.GetDataRows(tables["LineItem"], formFilter))
                {
                    LineItem lineItem = (LineItem)OrderContext.Current.LineItemClassInfo.CreateInstance();
                    lineItem.Load(row);
                    lineItem.LoadMetaFields(OrderContext.MetaDataContext);
                    LineItems.Add(lineItem);
                }
            }

            if (tables.Contains("Shipment"))
            {
                foreach (DataRow row in DataHelper.GetDataRows(tables["Shipment"], formFilter))
                {
                    Shipment shipment = (Shipment)OrderContext.Current.ShipmentClassInfo.CreateInstance();
                    shipment.Load(row);
                    shipment.LoadMetaFields(OrderContext.MetaDataContext);
                    Shipments.Add(shipment);
                }
            }

            if (tables.Contains("OrderFormPayment"))
            {
                foreach (DataRow row in DataHelper.GetDataRows(tables["OrderFormPayment"], formFilter))
                {
                    Type paymentType = Type.GetType(row["ImplementationClass"] as string ?? string.Empty) ?? typeof(OtherPayment);
                    Payment payment = (Payment)Activator.CreateInstance(paymentType);
                    payment.Load(row);
                    payment.LoadMetaFields(OrderContext.MetaDataContext);
                    Payments.Add(payment);
                }
            }

            if (tables.Contains("PromotionInformation"))
            {
                _promotions.AddRange(ServiceLocator.Current.GetInstance<PromotionInformationRepository>().Load(OrderFormId, tables));
            }

            _observableShipments.Reset();
            _observablePayments.Reset();
        }

        /// <summary>
        /// Writes the line items, shipments and payments inside the object element.
        /// </summary>
        protected override void WriteChildXml(XmlWriter writer)
        {
            WriteCollectionXml(writer, "LineItems", LineItems);
            WriteCollectionXml(writer, "Shipments", Shipments);
            WriteCollectionXml(writer, "Payments", Payments);
        }

        /// <summary>
        /// Reads the fields, line items, shipments and payments.
        /// </summary>
        protected override void ReadXml(XDocument doc)
        {
            base.ReadXml(doc);
            Initialize();
            foreach (var child in GetChildElements(doc, "LineItems"))
            {
                var lineItem = new LineItem();
                lineItem.ReadXml(child.CreateReader());
                LineItems.Add(lineItem);
            }
            foreach (var child in GetChildElements(doc, "Shipments"))
            {
                var shipment = new Shipment();
                shipment.ReadXml(child.CreateReader());
                Shipments.Add(shipment);
            }
            foreach (var child in GetChildElements(doc, "Payments"))
            {
                var paymentType = Type.GetType(GetFieldText(child, Payment.ImplementationClassField) ?? string.Empty) ?? typeof(OtherPayment);
                var payment = (Payment)Activator.CreateInstance(paymentType);
                payment.ReadXml(child.CreateReader());
                Payments.Add(payment);
            }
            InitializeObservables();
        }

        private static string GetFieldText(XElement element, string name)
        {
            return element.Elements("Field").FirstOrDefault(field => (string)field.Attribute("Name") == name)?.Value;
        }

        /// <summary>
        /// Copies the form with its own copies of the line items, shipments and payments.
        /// </summary>
        protected override object DeepCloneImplementation()
        {
            OrderForm copy = (OrderForm)base.DeepCloneImplementation();
            copy.LineItems = new LineItemCollection(copy);
            foreach (LineItem lineItem in LineItems)
            {
                copy.LineItems.Add((LineItem)lineItem.DeepClone());
            }
            copy.Shipments = new ShipmentCollection(copy);
            foreach (Shipment shipment in Shipments)
            {
                copy.Shipments.Add((Shipment)shipment.DeepClone());
            }
            copy.Payments = new PaymentCollection(copy);
            foreach (Payment payment in Payments)
            {
                copy.Payments.Add((Payment)payment.DeepClone());
            }
            copy.Discounts = new OrderFormDiscountCollection(copy);
            foreach (OrderFormDiscount discount in Discounts)
            {
                copy.Discounts.Add((OrderFormDiscount)discount.Copy());
            }
            copy._promotions = new List<PromotionInformation>(_promotions);
            copy._couponCodes = new List<string>(_couponCodes);
            copy.InitializeObservables();
            return copy;
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
                throw new ArgumentNullException("info");

            base.GetObjectData(info, context);
            info.AddValue("LineItems", LineItems, typeof(LineItemCollection));
            info.AddValue("Shipments", Shipments, typeof(ShipmentCollection));
            info.AddValue("Payments", Payments, typeof(PaymentCollection));
            info.AddValue("Discounts", Discounts, typeof(OrderFormDiscountCollection));
        }

        private static string GenerateReturnFormNumber(OrderForm form)
        {
            string rand = new Random().Next(100, 999).ToString(CultureInfo.InvariantCulture);
            return $"RMA{form.OrderFormId}{rand}";
        }
        #endregion

        #region IOrderForm Members
        ICollection<IShipment> IOrderForm.Shipments
        {
            get { return _observableShipments.Items; }
        }

        IList<PromotionInformation> IOrderForm.Promotions
        {
            get { return _promotions; }
        }

        ICollection<string> IOrderForm.CouponCodes
        {
            get { return _couponCodes; }
        }

        ICollection<IPayment> IOrderForm.Payments
        {
            get { return _observablePayments.Items; }
        }

        bool IOrderForm.PricesIncludeTax
        {
            get { return _parent != null && _parent.PricesIncludeTax; }
        }

        IOrderGroup IOrderForm.ParentOrderGroup
        {
            get { return _parent; }
        }
        #endregion

        #region IReturnOrderForm Members
        int? IReturnOrderForm.OriginalOrderFormId
        {
            get { return OrigOrderFormId; }
        }

        ReturnFormStatus IReturnOrderForm.Status
        {
            get
            {
                ReturnFormStatus status;
                return Enum.TryParse(Status, out status) ? status : ReturnFormStatus.AwaitingStockReturn;
            }
            set { Status = value.ToString(); }
        }
        #endregion
    }
}
