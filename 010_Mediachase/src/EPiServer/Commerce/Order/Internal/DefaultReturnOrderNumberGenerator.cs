using System;
using System.Globalization;
using EPiServer.ServiceLocation;

namespace EPiServer.Commerce.Order.Internal
{
    /// <summary>
    /// Makes the RMA number of a return form, "RMA" and the purchase order's id, and the number of an exchange
    /// order, "EO" and its id, each followed by three random digits, as the legacy order classes do.
    /// </summary>
    [ServiceConfiguration(typeof(IReturnOrderNumberGenerator), Lifecycle = ServiceInstanceScope.Singleton)]
    public class DefaultReturnOrderNumberGenerator : IReturnOrderNumberGenerator
    {
        private readonly Random _random = new Random();

        /// <inheritdoc />
        public string GenerateReturnOrderFormNumber(IPurchaseOrder purchaseOrder)
        {
            return Generate("RMA", purchaseOrder);
        }

        /// <inheritdoc />
        public string GenerateExchangeOrderNumber(IPurchaseOrder exchangeOrder)
        {
            return Generate("EO", exchangeOrder);
        }

        private string Generate(string prefix, IPurchaseOrder order)
        {
            if (order == null)
            {
                throw new ArgumentNullException(nameof(order));
            }
            return prefix + order.OrderLink.OrderGroupId.ToString(CultureInfo.InvariantCulture) + DefaultOrderNumberGenerator.NextDigits(_random);
        }
    }
}
