using System;
using System.Runtime.Serialization;
using EPiServer.Commerce.Order;
using Mediachase.MetaDataPlus.Configurator;

namespace Mediachase.Commerce.Orders
{
    /// <summary>
    /// A payment by credit card.
    /// </summary>
    [Serializable]
#pragma warning disable CS0618 // the interface is obsolete but still implemented
    public class CreditCardPayment : Payment, ICreditCardPayment
#pragma warning restore CS0618
    {
        private const string CardTypeField = "CardType";
        private const string CreditCardNumberField = "CreditCardNumber";
        private const string CreditCardSecurityCodeField = "CreditCardSecurityCode";
        private const string ExpirationMonthField = "ExpirationMonth";
        private const string ExpirationYearField = "ExpirationYear";
        private const string ProviderPaymentIdField = "ProviderPaymentId";

        /// <summary>
        /// Gets the meta class of credit card payments.
        /// </summary>
        public static MetaClass CreditCardPaymentMetaClass
        {
            get { return OrderContext.Current.CreditCardPaymentMetaClass; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CreditCardPayment"/> class.
        /// </summary>
        public CreditCardPayment() : base(CreditCardPaymentMetaClass, GetDefaultValue)
        {
        }

        protected CreditCardPayment(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            PaymentType = PaymentType.CreditCard;
        }

        private static object GetDefaultValue(string fieldName)
        {
            return PaymentTypeField.Equals(fieldName) ? PaymentType.CreditCard : null;
        }

        public string CardType { get { return GetString(CardTypeField); } set { this[CardTypeField] = value; } }

        public string CreditCardNumber { get { return GetString(CreditCardNumberField); } set { this[CreditCardNumberField] = value; } }

        public string CreditCardSecurityCode { get { return GetString(CreditCardSecurityCodeField); } set { this[CreditCardSecurityCodeField] = value; } }

        public int ExpirationMonth { get { return GetInt(ExpirationMonthField); } set { this[ExpirationMonthField] = value; } }

        public int ExpirationYear { get { return GetInt(ExpirationYearField); } set { this[ExpirationYearField] = value; } }

        public string ProviderPaymentId { get { return GetString(ProviderPaymentIdField); } set { this[ProviderPaymentIdField] = value; } }
    }
}
