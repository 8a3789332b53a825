/*
 * Base for payment gateways that keeps string settings and leaves payment processing, which
 * reports success plus a message, to subclasses.
 */
using System.Collections.Generic;
using Mediachase.Commerce.Orders;

namespace Mediachase.Commerce.Plugins.Payment
{
    public abstract class AbstractPaymentGateway : IPaymentGateway
    {
        public virtual IDictionary<string, string> Settings { get; set; }

        public abstract bool ProcessPayment(Orders.Payment payment, ref string message);
    }
}
