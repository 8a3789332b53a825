using System;
using System.Runtime.Serialization;
using Mediachase.MetaDataPlus.Configurator;

namespace Mediachase.Commerce.Orders
{
    /// <summary>
    /// A payment by gift card, known by the card's number and security code.
    /// </summary>
    [Serializable]
    public class GiftCardPayment : Payment
    {
        private const string GiftCardPaymentClass = "GiftCardPayment";
        private const string GiftCardNumberField = "GiftCardNumber";
        private const string GiftCardSecurityCodeField = "GiftCardSecurityCode";

        /// <summary>
        /// Gets the meta class of gift card payments.
        /// </summary>
        public static MetaClass GiftCardPaymentMetaClass
        {
            get { return MetaClass.Load(OrderContext.MetaDataContext, GiftCardPaymentClass); }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GiftCardPayment"/> class.
        /// </summary>
        public GiftCardPayment() : base(GiftCardPaymentMetaClass, GetDefaultValue)
        {
        }

        protected GiftCardPayment(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            PaymentType = PaymentType.Other;
        }

        private static object GetDefaultValue(string fieldName)
        {
            return PaymentTypeField.Equals(fieldName) ? PaymentType.Other : null;
        }

        public string GiftCardNumber { get { return GetString(GiftCardNumberField); } set { this[GiftCardNumberField] = value; } }

        public string GiftCardSecurityCode { get { return GetString(GiftCardSecurityCodeField); } set { this[GiftCardSecurityCodeField] = value; } }
    }
}
