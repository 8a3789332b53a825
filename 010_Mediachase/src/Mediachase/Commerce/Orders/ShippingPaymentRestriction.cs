using System;

namespace Mediachase.Commerce.Orders
{
	/// <summary>
	/// Ties a payment method to a shipping method it may, or may not, be used with.
	/// </summary>
	public class ShippingPaymentRestriction
	{
		public Guid PaymentMethodId { get; set; }
		public Guid ShippingMethodId { get; set; }
		public bool RestrictShippingMethods { get; set; }
	}
}
