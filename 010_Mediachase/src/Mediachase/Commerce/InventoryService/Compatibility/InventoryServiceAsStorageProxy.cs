/*
 * Adapts an IInventoryService to the IInventoryStorage interface: each storage call forwards to
 * the matching service call, AsTransaction runs through the injected delegate, and partial key
 * sets are flattened into InventoryKey lists with null in the unused slot. A second proxy wraps
 * the service's cache-skipping instance, unless the service returns itself, in which case this
 * proxy is its own cache-skipping instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Mediachase.Commerce.InventoryService;
using Mediachase.Commerce.InventoryService.Storage;

namespace Mediachase.Commerce.InventoryService.Compatibility
{
	/// <summary>
	/// Proxy to adapt from the new <see cref="IInventoryService"/> to the obsolete <see cref="IInventoryStorage"/> (squashing out the change list).
	/// </summary>
	internal class InventoryServiceAsStorageProxy : IInventoryStorage
	{
		private readonly IInventoryService _inventoryService;
		private readonly IInventoryStorage _cacheSkippingInstance;
		private readonly Action<Action> _asTransaction;

		public InventoryServiceAsStorageProxy(IInventoryService inventoryService, Action<Action> asTransaction)
			: this(inventoryService, asTransaction, false)
		{
		}

		/// <summary>
		/// The flag stops recursion: the cache-skipping proxy points at itself rather than asking
		/// its service for yet another cache-skipping instance.
		/// </summary>
		private InventoryServiceAsStorageProxy(IInventoryService inventoryService, Action<Action> asTransaction, bool isCacheSkippingInstance)
		{
			_inventoryService = inventoryService;
			_asTransaction = asTransaction;
			if (isCacheSkippingInstance)
			{
				_cacheSkippingInstance = this;
				return;
			}
			var cacheSkippingInventoryService = _inventoryService.GetCacheSkippingInstance();
			// Reference equality: when the service has no separate cache-skipping instance, this
			// proxy is reused instead of building a second one.
			if (cacheSkippingInventoryService == _inventoryService)
			{
				_cacheSkippingInstance = this;
				return;
			}
			_cacheSkippingInstance = new InventoryServiceAsStorageProxy(cacheSkippingInventoryService, asTransaction, true);
		}

		public void AsTransaction(Action action)
		{
			_asTransaction.Invoke(action);
		}
		public IInventoryStorage GetCacheSkippingInstance()
		{
			return _cacheSkippingInstance;
		}

		/// <summary>
		/// A single code is wrapped in a one-element array, so it takes the same path as the list
		/// overload.
		/// </summary>
		public IList<InventoryRecord> GetInventory(string catalogEntryCode)
		{
			return _inventoryService.QueryByEntry(new[] { catalogEntryCode });
		}

		public IList<InventoryRecord> GetInventory(IEnumerable<string> catalogEntryCodes)
		{
			return _inventoryService.QueryByEntry(catalogEntryCodes);
		}

		public IList<InventoryRecord> ListInventory()
		{
			return _inventoryService.List();
		}

		public IList<InventoryRecord> QueryInventory(InventoryKeySet partialKeySet)
		{
			var partialKeys = GetPartialKeys(partialKeySet);

			return _inventoryService.QueryByPartialKey(partialKeys);
		}

		public IList<InventoryRecord> QueryInventoryPaged(InventoryKeySet partialKeySet, int offset, int count, out int totalCount)
		{
			var partialKeys = GetPartialKeys(partialKeySet);

			int tempTotal;
			var returnValue = _inventoryService.QueryByPartialKey(partialKeys, offset, count, out tempTotal);

			totalCount = tempTotal;

			return returnValue;
		}

		public void SaveInventory(IEnumerable<InventoryRecord> inventory)
		{
			_inventoryService.Save(inventory);
		}

		public void InsertInventory(IEnumerable<InventoryRecord> inventory)
		{
			_inventoryService.Insert(inventory);
		}

		public void UpdateInventory(IEnumerable<InventoryRecord> inventory)
		{
			_inventoryService.Update(inventory);
		}

		/// <summary>
		/// Each non-empty part of the key set is deleted by its own service call, in the order
		/// entries, warehouses, then full keys; an empty set makes no call at all.
		/// </summary>
		public void DeleteInventory(InventoryKeySet partialKeySet)
		{
			if (partialKeySet.CatalogEntryCodes.Count > 0)
			{
				_inventoryService.DeleteByEntry(partialKeySet.CatalogEntryCodes);
			}

			if (partialKeySet.WarehouseCodes.Count > 0)
			{
				_inventoryService.DeleteByWarehouse(partialKeySet.WarehouseCodes);
			}

			if (partialKeySet.Keys.Count > 0)
			{
				_inventoryService.Delete(partialKeySet.Keys);
			}
		}

		public void DeleteInventory(IEnumerable<InventoryKey> inventoryKeys)
		{
			_inventoryService.Delete(inventoryKeys);
		}

		public void AdjustInventory(IEnumerable<InventoryChange> changes)
		{
			_inventoryService.Adjust(changes);
		}

		/// <summary>
		/// Example: entry codes {A}, warehouse codes {W} and keys {(B,X)} give (A,null), (null,W),
		/// (B,X); the LINQ sequence is lazy, so the key set is read only when the service
		/// enumerates it.
		/// </summary>
		private static IEnumerable<InventoryKey> GetPartialKeys(InventoryKeySet partialKeySet)
		{
			return partialKeySet.CatalogEntryCodes.Select(x => new InventoryKey(x, null))
				.Concat(partialKeySet.WarehouseCodes.Select(x => new InventoryKey(null, x)))
				.Concat(partialKeySet.Keys.Select(x => new InventoryKey(x.CatalogEntryCode, x.WarehouseCode)));
		}
	}
}
