using System;
using System.Runtime.Serialization;
using Mediachase.MetaDataPlus.Configurator;
using Mediachase.Commerce.Catalog;

namespace Mediachase.Commerce.Orders
{
	/// <summary>
	/// Exchange Payment class
	/// </summary>
	[Serializable]
	public class ExchangePayment : Payment
	{
		/// <summary>
		/// Payment method keyword for ExchangePayment
		/// </summary>
		public const string PaymentMethodSystemKeyword = "Exchange";

		/// <summary>
		/// Gets the exchange payment meta class.
		/// </summary>
		/// <value>The exchange payment meta class.</value>
		public static MetaClass ExchangePaymentMetaClass
		{
			get
			{
				// Resolved through the current order context on every access rather than cached in
				// this class.
				return OrderContext.Current.ExchangePaymentMetaClass;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ExchangePayment"/> class.
		/// </summary>
		public ExchangePayment()
			: base(ExchangePaymentMetaClass)
		{
			PaymentType = PaymentType.Exchange;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ExchangePayment"/> class from a <see cref="System.Runtime.Serialization.SerializationInfo"/> and <see cref="System.Runtime.Serialization.StreamingContext"/>.
		/// </summary>
		/// <param name="info">Information used for serialization or deserialization.</param>
		/// <param name="context">Streaming context.</param>
		protected ExchangePayment(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			// This constructor passes no type to the base, so the exchange type is reassigned here
			// and overrides whatever type was serialized.
			PaymentType = PaymentType.Exchange;
		}
	}
}
