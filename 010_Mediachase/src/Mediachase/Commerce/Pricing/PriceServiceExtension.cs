/*
 * Guarded wrappers over the price service's write calls: each reads IsReadOnly first and throws
 * InvalidOperationException before forwarding, so a read-only service receives none of these
 * writes.
 */
using System;
using System.Collections.Generic;
using Mediachase.Commerce.Catalog;

namespace Mediachase.Commerce.Pricing
{
    public static class PriceServiceExtension
    {
        public static void SetCatalogEntryPricesIfNotReadOnly(this IPriceService priceService, CatalogKey catalogKey, IEnumerable<IPriceValue> priceValues)
        {
            ThrowIfReadOnly(priceService);
            priceService.SetCatalogEntryPrices(catalogKey, priceValues);
        }

        /// <summary>
        /// Same guard as the single-key overload, checked once for the whole batch of catalog keys.
        /// </summary>
        public static void SetCatalogEntryPricesIfNotReadOnly(this IPriceService priceService, IEnumerable<CatalogKey> catalogKeys, IEnumerable<IPriceValue> priceValues)
        {
            ThrowIfReadOnly(priceService);
            priceService.SetCatalogEntryPrices(catalogKeys, priceValues);
        }

        public static void ReplicatePriceDetailChangesIfNotReadOnly(this IPriceService priceService, IEnumerable<CatalogKey> catalogKeys, IEnumerable<IPriceValue> priceValues)
        {
            ThrowIfReadOnly(priceService);
            priceService.ReplicatePriceDetailChanges(catalogKeys, priceValues);
        }

        /// <summary>
        /// The flag is read on every call, so a service that changes it affects the next write.
        /// </summary>
        internal static void ThrowIfReadOnly(this IPriceService service)
        {
            if (service.IsReadOnly)
                throw new InvalidOperationException("The Price service is Read only");
        }
    }
}
