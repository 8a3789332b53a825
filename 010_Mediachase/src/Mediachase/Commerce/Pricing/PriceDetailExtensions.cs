/*
 * Single-item save and delete helpers over the batch price detail service; each checks the
 * read-only flag before any write is forwarded.
 */
using System;
using System.Linq;

namespace Mediachase.Commerce.Pricing
{
    public static class PriceDetailExtensions
    {
        public static IPriceDetailValue Save(this IPriceDetailService service, IPriceDetailValue priceValue)
        {
            ThrowIfReadOnly(service);
            // The value goes in as a one-element batch, and Single throws unless exactly one value
            // comes back.
            return service.Save(new[] { priceValue }).Single();
        }

        public static void Delete(this IPriceDetailService service, long priceValueId)
        {
            ThrowIfReadOnly(service);
            service.Delete(new[] { priceValueId });
        }

        internal static void ThrowIfReadOnly(this IPriceDetailService service)
        {
            if (service.IsReadOnly)
                throw new InvalidOperationException("The Price detail service is Read only");
        }
    }
}
