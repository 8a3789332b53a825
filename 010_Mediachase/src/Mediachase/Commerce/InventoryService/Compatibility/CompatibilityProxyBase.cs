/*
 * Supplies compatibility proxies with inventory storage for a given service. The native provider
 * hands over its own storage, while any other IInventoryService implementation is wrapped in a
 * proxy that receives the transaction delegate.
 */
using System;
using Mediachase.Commerce.InventoryService.Internal;
using Mediachase.Commerce.InventoryService.Storage;
using Mediachase.Commerce.InventoryService.Storage.Internal;
using Mediachase.Data.Provider;

namespace Mediachase.Commerce.InventoryService.Compatibility
{
    /// <summary>
    /// Base class for compatibility proxies.This is a temporary measure to avoid duplicating functionality as several compatibility proxies are being developed
    /// </summary>
    public abstract class CompatibilityProxyBase
    {
        protected CompatibilityProxyBase()
        { }

        internal IInventoryStorage GetInventoryStorage(IInventoryService inventoryService, Action<Action> asTransaction)
        {
            IInventoryStorage inventoryStorage;
            var nativeService = inventoryService as InventoryServiceProvider;
            if (nativeService != null)
            {
                inventoryStorage = nativeService.GetStorage();
            }
            else
            {
                // Non-native services are adapted so storage-style calls go through the service,
                // using asTransaction to group work.
                inventoryStorage = new InventoryServiceAsStorageProxy(inventoryService, asTransaction);
            }

            return inventoryStorage;
        }

        /// <summary>
        /// Runs the action inside a TransactionScope; Complete is reached only when the action
        /// returns without throwing.
        /// </summary>
        internal static void DefaultAsTransaction(Action action)
        {
            using (var scope = new TransactionScope())
            {
                action();
                scope.Complete();
            }
        }
    }
}
