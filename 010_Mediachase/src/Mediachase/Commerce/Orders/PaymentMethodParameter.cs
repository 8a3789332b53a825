/*
 * Plain holder for one payment method parameter name and value, with its method id.
 */
using System;

namespace Mediachase.Commerce.Orders
{
	public class PaymentMethodParameter
	{
		public Guid PaymentMethodId { get; set; }
		public string Parameter { get; set; }
		public string Value { get; set; }
	}
}
