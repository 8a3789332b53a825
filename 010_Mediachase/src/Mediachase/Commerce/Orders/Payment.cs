using System;
using System.Data;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using EPiServer.Commerce.Order;
using Mediachase.Commerce.Extensions;
using Mediachase.MetaDataPlus.Configurator;

namespace Mediachase.Commerce.Orders
{
    /// <summary>
    /// The base of the payments of an order form; each kind of payment has its own meta class and subclass.
    /// </summary>
    [Serializable]
    public abstract class Payment : OrderStorageBase, IPayment
    {
        #region Field names
        internal const string PaymentIdField = "PaymentId";
        internal const string OrderFormIdField = "OrderFormId";
        internal const string OrderGroupIdField = "OrderGroupId";
        internal const string AmountField = "Amount";
        internal const string AuthorizationCodeField = "AuthorizationCode";
        internal const string BillingAddressIdField = "BillingAddressId";
        internal const string CustomerNameField = "CustomerName";
        internal const string ImplementationClassField = "ImplementationClass";
        internal const string PaymentMethodIdField = "PaymentMethodId";
        internal const string PaymentMethodNameField = "PaymentMethodName";
        internal const string ProviderTransactionIDField = "ProviderTransactionID";
        internal const string StatusField = "Status";
        internal const string TransactionIDField = "TransactionID";
        internal const string TransactionTypeField = "TransactionType";
        internal const string ValidationCodeField = "ValidationCode";

        /// <summary>
        /// The name of the payment type field.
        /// </summary>
        protected const string PaymentTypeField = "PaymentType";
        #endregion

        private OrderForm _parent;
        private IOrderAddress _billingAddress;

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="Payment"/> class of the given meta class.
        /// </summary>
        /// <param name="metaClass">The meta class.</param>
        protected Payment(MetaClass metaClass) : base(metaClass)
        {
            this[ImplementationClassField] = GetImplementationClassName();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Payment"/> class whose fields start with the values of the callback.
        /// </summary>
        protected Payment(MetaClass metaClass, Func<string, object> getFieldValue) : base(metaClass, getFieldValue)
        {
            // The callbacks give the payment type as the enum; it is kept as its number.
            if (this[PaymentTypeField] is PaymentType type)
            {
                this[PaymentTypeField] = (int)type;
            }
            this[ImplementationClassField] = GetImplementationClassName();
        }

        /// <summary>
        /// Loads a payment from a data reader row.
        /// </summary>
        protected Payment(MetaClass metaClass, IDataReader reader) : base(metaClass, reader)
        {
        }

        protected Payment(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        private string GetImplementationClassName()
        {
            return GetType().FullName + ", " + GetType().Assembly.GetName().Name;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the payment id, 0 until it is saved.
        /// </summary>
        public int PaymentId
        {
            get { return GetInt(PaymentIdField); }
        }

        /// <summary>
        /// Gets or sets the id of the order form.
        /// </summary>
        public int OrderFormId
        {
            get { return GetInt(OrderFormIdField); }
            set { this[OrderFormIdField] = value; }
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
        /// Gets the order form the payment belongs to.
        /// </summary>
        [XmlIgnore]
        [Newtonsoft.Json.JsonIgnore]
        public OrderForm Parent
        {
            get { return _parent; }
        }

        /// <summary>
        /// Gets or sets the amount.
        /// </summary>
        public decimal Amount
        {
            get { return GetDecimal(AmountField); }
            set { this[AmountField] = value; }
        }

        /// <summary>
        /// Gets or sets the authorization code.
        /// </summary>
        public string AuthorizationCode
        {
            get { return GetString(AuthorizationCodeField); }
            set { this[AuthorizationCodeField] = value; }
        }

        /// <summary>
        /// Gets or sets the name of the billing address among the order group's addresses.
        /// </summary>
        public string BillingAddressId
        {
            get { return GetString(BillingAddressIdField); }
            set { this[BillingAddressIdField] = value; }
        }

        /// <summary>
        /// Gets or sets the customer name.
        /// </summary>
        public string CustomerName
        {
            get { return GetString(CustomerNameField); }
            set { this[CustomerNameField] = value; }
        }

        /// <summary>
        /// Gets the type name of the payment class.
        /// </summary>
        public string ImplementationClass
        {
            get { return GetString(ImplementationClassField); }
        }

        /// <summary>
        /// Gets or sets the payment method id.
        /// </summary>
        public Guid PaymentMethodId
        {
            get { return GetGuid(PaymentMethodIdField); }
            set { this[PaymentMethodIdField] = value; }
        }

        /// <summary>
        /// Gets or sets the payment method name.
        /// </summary>
        public string PaymentMethodName
        {
            get { return GetString(PaymentMethodNameField); }
            set { this[PaymentMethodNameField] = value; }
        }

        /// <summary>
        /// Gets or sets the payment type.
        /// </summary>
        public PaymentType PaymentType
        {
            get { return (PaymentType)GetInt(PaymentTypeField); }
            set { this[PaymentTypeField] = (int)value; }
        }

        /// <summary>
        /// Gets or sets the transaction id of the payment provider.
        /// </summary>
        public string ProviderTransactionID
        {
            get { return GetString(ProviderTransactionIDField); }
            set { this[ProviderTransactionIDField] = value; }
        }

        /// <summary>
        /// Gets or sets the status, the name of a <see cref="PaymentStatus"/>.
        /// </summary>
        public string Status
        {
            get { return GetString(StatusField); }
            set { this[StatusField] = value; }
        }

        /// <summary>
        /// Gets or sets the transaction id, shared by the payments of one transaction.
        /// </summary>
        public string TransactionID
        {
            get { return GetString(TransactionIDField); }
            set { this[TransactionIDField] = value; }
        }

        /// <summary>
        /// Gets or sets the transaction type, the name of a <see cref="Orders.TransactionType"/>.
        /// </summary>
        public string TransactionType
        {
            get { return GetString(TransactionTypeField); }
            set { this[TransactionTypeField] = value; }
        }

        /// <summary>
        /// Gets or sets the validation code.
        /// </summary>
        public string ValidationCode
        {
            get { return GetString(ValidationCodeField); }
            set { this[ValidationCodeField] = value; }
        }

        /// <summary>
        /// Gets or sets the billing address, one of the order group's addresses.
        /// </summary>
        [XmlIgnore]
        public IOrderAddress BillingAddress
        {
            get
            {
                var orderGroup = _parent?.Parent;
                if (orderGroup == null)
                {
                    return _billingAddress;
                }
                return orderGroup.OrderAddresses.FirstOrDefault(address => address.Name == BillingAddressId);
            }
            set
            {
                _billingAddress = value;
                BillingAddressId = value?.Id;
                if (value != null && _parent?.Parent != null)
                {
                    _parent.SaveOrderAddress(value);
                    _billingAddress = null;
                }
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Gets the table the payment is stored in.
        /// </summary>
        protected override string StorageTableName
        {
            get { return "OrderFormPayment"; }
        }

        /// <summary>
        /// Gets the identity field of the storage table.
        /// </summary>
        protected override string StorageIdField
        {
            get { return PaymentIdField; }
        }

        /// <summary>
        /// Points the payment at its order form.
        /// </summary>
        internal void SetParent(OrderForm form)
        {
            _parent = form;
            if (form != null && _billingAddress != null)
            {
                BillingAddress = _billingAddress;
            }
        }

        /// <summary>
        /// Marks the payment as not saved yet, so that saving inserts a copy of it.
        /// </summary>
        internal override void MarkAsNew()
        {
            base.MarkAsNew();
            this[PaymentIdField] = 0;
        }

        /// <summary>
        /// Saves the payment under its form.
        /// </summary>
        public override void AcceptChanges()
        {
            if (_parent != null)
            {
                OrderFormId = _parent.OrderFormId;
                OrderGroupId = _parent.OrderGroupId;
            }
            base.AcceptChanges();
        }
        #endregion
    }
}
