using System;
using System.Runtime.Serialization;
using Mediachase.MetaDataPlus.Configurator;

namespace Mediachase.Commerce.Orders
{
	/// <summary>
	/// Payment type implemented for invoicing (sending a bill to the customer, and accepting the payment offline after a certain time).
	/// </summary>
	[Serializable]
	public class InvoicePayment : Payment
	{
		private const string InvoiceNumberField = "InvoiceNumber";

		/// <summary>
		/// Gets the invoice payment meta class.
		/// </summary>
		/// <value>The invoice payment meta class.</value>
		public static MetaClass InvoicePaymentMetaClass
		{
			get
			{
				return OrderContext.Current.InvoicePaymentMetaClass;
			}
		}

		/// <summary>
		/// Gets or sets the invoice number.
		/// </summary>
		/// <value>The invoice number.</value>
		public string InvoiceNumber
		{
			get
			{
				// Stored as a meta field value under InvoiceNumberField rather than in a member
				// field, so it travels with the payment's meta data.
				return GetString(InvoiceNumberField);
			}
			set
			{
				this[InvoiceNumberField] = value;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="InvoicePayment"/> class.
		/// </summary>
		public InvoicePayment()
            : base(InvoicePaymentMetaClass, GetDefaultValue)
		{
		}

		/// <summary>
		/// Gets the default value for fields defined in this class.
		/// </summary>
		/// <param name="fieldName">Name of the field for which to return default value</param>
		/// <returns>Default value for the specified field</returns>
		private static object GetDefaultValue(string fieldName)
		{
			// Only the payment type field gets a default; every other field name yields null. The
			// base constructor receives this method as a callback instead of assigning the type
			// afterwards.
			if (PaymentTypeField.Equals(fieldName))
			{
				return PaymentType.Invoice;
			}
			return null;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="InvoicePayment"/> class from a <see cref="System.Runtime.Serialization.SerializationInfo"/> and <see cref="System.Runtime.Serialization.StreamingContext"/>.
		/// </summary>
		/// <param name="info">Information used for serialization or deserialization.</param>
		/// <param name="context">Streaming context.</param>
		protected InvoicePayment(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			// This constructor passes no default-value callback to the base, so the invoice type
			// is assigned here and overrides whatever type was serialized.
			PaymentType = PaymentType.Invoice;
		}
	}
}
