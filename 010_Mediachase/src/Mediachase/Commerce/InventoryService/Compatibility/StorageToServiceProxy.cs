/*
 * Implements the inventory storage interface by forwarding each call to an inventory service.
 * Every call except AsTransaction and GetCacheSkippingInstance runs inside the supplied
 * application delegate for the given application id. Values produced inside that callback are
 * captured in locals and returned afterwards. A second proxy wraps the service's cache-skipping
 * instance, so callers can switch to it without leaving this storage interface.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Mediachase.Commerce.Inventory;
using Mediachase.Commerce.InventoryService.Storage;

namespace Mediachase.Commerce.InventoryService.Compatibility
{
	internal class StorageToServiceProxy : IInventoryStorage
	{
		private readonly IInventoryService _inventoryService;

		private readonly IInventoryStorage _cacheSkippingInstance;

		/// <summary>
		/// Receives an application id and the work to run. Results only appear if this delegate
		/// actually invokes the work.
		/// </summary>
		private readonly Action<Guid , Action> _asApplication;

		private readonly Action<Action> _asTransaction;

		public StorageToServiceProxy( IInventoryService inventoryService , Action<Guid , Action> asApplication , Action<Action> asTransaction )
			: this(inventoryService , asApplication , asTransaction , false)
		{
		}

		/// <summary>
		/// The flag marks a proxy that is itself the cache-skipping wrapper. That proxy points at
		/// itself instead of asking the service again, which stops construction from creating
		/// nested proxies without end.
		/// </summary>
		private StorageToServiceProxy( IInventoryService inventoryService , Action<Guid , Action> asApplication , Action<Action> asTransaction , Boolean isCacheSkippingInstance )
		{
			_inventoryService = inventoryService;
			_asApplication = asApplication;
			_asTransaction = asTransaction;

			if ( isCacheSkippingInstance )
			{
				_cacheSkippingInstance = this;
			}
			else
			{
				IInventoryService innerInstance = _inventoryService.GetCacheSkippingInstance();

				// When the service is its own cache-skipping instance, this proxy already serves
				// that role, and no second wrapper is built.
				if ( Object.ReferenceEquals( innerInstance , _inventoryService ) )
					_cacheSkippingInstance = this;
				else
					_cacheSkippingInstance = new StorageToServiceProxy( innerInstance , asApplication , asTransaction , true );
			}
		}

		#region IInventoryStorage Members

		public void AsTransaction( Action action )
		{
			_asTransaction( action );
		}

		public IInventoryStorage GetCacheSkippingInstance()
		{
			return _cacheSkippingInstance;
		}

		public IWarehouse GetWarehouse( Guid applicationId , String warehouseCode )
		{
			IWarehouse result = null;
			// Assigning the result inside the lambda is what returns it. If the delegate never
			// runs the lambda, the method returns null.
			_asApplication( applicationId , () => result = _inventoryService.GetWarehouse( warehouseCode ) );
			return result;
		}

		public IList<IWarehouse> ListWarehouses( Guid applicationId )
		{
			IList<IWarehouse> result = null;
			_asApplication( applicationId , () => result = _inventoryService.ListWarehouses() );
			return result;
		}

		public void SaveWarehouse( IWarehouse warehouse )
		{
			_asApplication( warehouse.ApplicationId , () => _inventoryService.SaveWarehouse( warehouse ) );
		}

		public void InsertWarehouse( IWarehouse warehouse )
		{
			_asApplication( warehouse.ApplicationId , () => _inventoryService.InsertWarehouse( warehouse ) );
		}

		public void UpdateWarehouse( IWarehouse warehouse )
		{
			_asApplication( warehouse.ApplicationId , () => _inventoryService.UpdateWarehouse( warehouse ) );
		}

		public void DeleteWarehouse( Guid applicationId , String warehouseCode )
		{
			_asApplication( applicationId , () => _inventoryService.DeleteWarehouse( warehouseCode ) );
		}

		public InventoryRecord GetInventory( Guid applicationId , String catalogEntryCode , String warehouseCode )
		{
			InventoryRecord result = null;
			_asApplication( applicationId , () => result = _inventoryService.Get( catalogEntryCode , warehouseCode ) );
			return result;
		}

		public IList<InventoryRecord> ListInventory( Guid applicationId )
		{
			IList<InventoryRecord> result = null;
			_asApplication( applicationId , () => result = _inventoryService.List() );
			return result;
		}

		public IList<InventoryRecord> QueryInventory( Guid applicationId , InventoryKeySet partialKeySet )
		{
			// Partial keys are built before entering the application delegate. The LINQ sequence
			// is deferred, so it is only enumerated when the service consumes it.
			IEnumerable<InventoryKey> partialKeys = GetPartialKeys( partialKeySet );

			IList<InventoryRecord> result = null;
			_asApplication( applicationId , () => result = _inventoryService.QueryByPartialKey( partialKeys ) );
			return result;
		}

		public IList<InventoryRecord> QueryInventoryPaged( Guid applicationId , InventoryKeySet partialKeySet , Int32 offset , Int32 count , out Int32 totalCount )
		{
			IEnumerable<InventoryKey> partialKeys = GetPartialKeys( partialKeySet );

			IList<InventoryRecord> result = null;
			// A lambda cannot capture an out parameter, so the count goes into a local first and
			// is copied out after the call.
			Int32 innerTotalCount = 0;
			_asApplication( applicationId , () => result = _inventoryService.QueryByPartialKey( partialKeys , offset , count , out innerTotalCount ) );
			totalCount = innerTotalCount;
			return result;
		}

		public void SaveInventory( Guid applicationId , IEnumerable<InventoryRecord> inventory )
		{
			_asApplication( applicationId , () => _inventoryService.Save( inventory ) );
		}

		public void InsertInventory( Guid applicationId , IEnumerable<InventoryRecord> inventory )
		{
			_asApplication( applicationId , () => _inventoryService.Insert( inventory ) );
		}

		public void UpdateInventory( Guid applicationId , IEnumerable<InventoryRecord> inventory )
		{
			_asApplication( applicationId , () => _inventoryService.Update( inventory ) );
		}

		public void DeleteInventory( Guid applicationId , InventoryKeySet partialKeySet )
		{
			_asApplication( applicationId , () =>
			                    {
			                    	// Each non-empty collection triggers its own delete call, all
			                    	// within one application callback. An empty key set makes no
			                    	// delete calls at all.
			                    	if ( partialKeySet.CatalogEntryCodes.Count > 0 )
			                    		_inventoryService.DeleteByEntry( partialKeySet.CatalogEntryCodes );
			                    	if ( partialKeySet.WarehouseCodes.Count > 0 )
			                    		_inventoryService.DeleteByWarehouse( partialKeySet.WarehouseCodes );
			                    	if ( partialKeySet.Keys.Count > 0 )
			                    		_inventoryService.Delete( partialKeySet.Keys );
			                    } );
		}

		public void AdjustInventory( Guid applicationId , IEnumerable<InventoryChange> changes )
		{
			_asApplication( applicationId , () => _inventoryService.Adjust( changes ) );
		}

		#endregion

		private static IEnumerable<InventoryKey> GetPartialKeys( InventoryKeySet partialKeySet )
		{
			// Entry codes become keys with a null warehouse, warehouse codes become keys with a
			// null entry, and full keys are copied. For example, entry A, warehouse W1 and key (B,
			// W2) give (A, null), (null, W1) and (B, W2).
			IEnumerable<InventoryKey> partialKeys = partialKeySet.CatalogEntryCodes.Select( x => new InventoryKey( x , null ) ).Concat(
				partialKeySet.WarehouseCodes.Select( x => new InventoryKey( null , x ) ) ).Concat(
				partialKeySet.Keys.Select( x => new InventoryKey( x.CatalogEntryCode , x.WarehouseCode ) ) );
			return partialKeys;
		}
	}
}
