using System;
using System.Runtime.Serialization;
using EPiServer.ServiceLocation;
using Mediachase.MetaDataPlus.Configurator;

namespace Mediachase.Commerce.Orders
{
	/// <summary>
	/// Holds information about an other type payment included in the order.
	/// </summary>
    [Serializable]
    [ServiceConfiguration]
    public class OtherPayment : Payment
    {
        #region Private properties
        /// <summary>
        /// The name of the meta field the token is stored in; it must match the field defined on
        /// the other-payment meta class.
        /// </summary>
        const string TokenField = "Token";
        #endregion

        #region Constructors
        /// <summary>
        /// The meta class is read from the current order context, so an OtherPayment can only be
        /// created once that context is available.
        /// </summary>
        public OtherPayment()
            : base(OtherPaymentMetaClass, GetDefaultValue)
        {

        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the other payment meta class.
        /// </summary>
        /// <value>The other payment meta class.</value>
        public static MetaClass OtherPaymentMetaClass { get { return OrderContext.Current.OtherPaymentMetaClass; } }

        /// <summary>
        /// Gets or sets the token.
        /// </summary>
        /// <value>The token.</value>
        public String Token
        {
            get
            {
                // The getter reads the stored field each time, so changes made through the indexer
                // are seen here.
                return GetString(TokenField);
            }
            set
            {
                this[TokenField] = value;
            }
        }
        #endregion

        #region Methods
        private static object GetDefaultValue(string fieldName)
        {
            // Only the payment type field gets a default; every other field starts as null.
            if (PaymentTypeField.Equals(fieldName))
                return PaymentType.Other;

            return null;
        }
        #endregion

        #region Serialization
        protected OtherPayment(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // The payment type is set after the base restores the fields, so a deserialized
            // instance is always marked as Other whatever the stream held.
            PaymentType = PaymentType.Other;
        }
        #endregion
    }
}
