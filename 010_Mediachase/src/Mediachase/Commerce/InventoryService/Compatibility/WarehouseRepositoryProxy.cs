/*
 * Provides a warehouse repository on top of the shared inventory storage from the base class.
 * Every operation uses the current application id. Save picks between update and insert from the
 * warehouse id. Updates and deletes run inside a storage transaction so the lookup and the write
 * happen together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Mediachase.Commerce.Inventory;
using StructureMap;

namespace Mediachase.Commerce.InventoryService.Compatibility
{
	public class WarehouseRepositoryProxy : CompatibilityProxyBase , IWarehouseRepository
	{
		[DefaultConstructor]
		public WarehouseRepositoryProxy( IInventoryService inventoryService )
			: base(inventoryService)
		{
		}

		internal WarehouseRepositoryProxy( IInventoryService inventoryService , Func<Guid> getApplicationId , Action<Guid> setApplicationId , Func<IEnumerable<Guid>> listApplicationIds , Action<Action> asTransaction )
			: base(inventoryService , getApplicationId , setApplicationId , listApplicationIds , asTransaction)
		{
		}

		#region IWarehouseRepository Members

		public IEnumerable<IWarehouse> List()
		{
			return _inventoryStorage.ListWarehouses( _getApplicationId() );
		}

		public IWarehouse Get( Int32 warehouseId )
		{
			// Loads every warehouse for the application and filters in memory. SingleOrDefault
			// gives null when nothing matches and throws when more than one does.
			return _inventoryStorage.ListWarehouses( _getApplicationId() ).SingleOrDefault( x => x.WarehouseId.Value == warehouseId );
		}

		public IWarehouse Get( String warehouseCode )
		{
			if ( warehouseCode == null )
				throw new ArgumentNullException( "warehouseCode" );

			return _inventoryStorage.GetWarehouse( _getApplicationId() , warehouseCode );
		}

		public void Save( IWarehouse warehouse )
		{
			if ( warehouse == null )
				throw new ArgumentNullException( "warehouse" );

			// A present, non-negative id means an existing record to update. A null id or a
			// negative one, such as -1, goes to insert.
			if ( warehouse.WarehouseId.HasValue && warehouse.WarehouseId.Value >= 0 )
				_inventoryStorage.AsTransaction( delegate
				                                 	{
				                                 		// The existence check reads through the
				                                 		// cache-skipping storage instance before the update.
				                                 		IWarehouse existingWarehouse = _inventoryStorage.GetCacheSkippingInstance().ListWarehouses( warehouse.ApplicationId ).SingleOrDefault( x => x.WarehouseId == warehouse.WarehouseId );
				                                 		if ( existingWarehouse == null )
				                                 			throw new Exception( "The specified warehouse has a valid warehouse ID, but no matching record was found." );

				                                 		// The code comparison ignores case, so renaming
				                                 		// "Main" to "MAIN" is allowed, while any other code
				                                 		// change throws.
				                                 		if ( !String.Equals( existingWarehouse.Code , warehouse.Code , StringComparison.OrdinalIgnoreCase ) )
				                                 			throw new Exception( "The warehouse code may not be modified." );

				                                 		_inventoryStorage.UpdateWarehouse( warehouse );
				                                 	} );
			else
				_inventoryStorage.InsertWarehouse( warehouse );
		}

		public void Delete( Int32 warehouseId )
		{
			// The application id is read once, outside the transaction, and the same value is used
			// for both the lookup and the delete.
			Guid applicationId = _getApplicationId();
			_inventoryStorage.AsTransaction( delegate
			                                 	{
			                                 		IWarehouse warehouse = _inventoryStorage.ListWarehouses( applicationId ).SingleOrDefault( x => x.WarehouseId == warehouseId );
			                                 		// An unknown id is silently ignored; nothing is
			                                 		// deleted and no error is raised.
			                                 		if ( warehouse != null )
			                                 			_inventoryStorage.DeleteWarehouse( applicationId , warehouse.Code );
			                                 	} );
		}

		#endregion
	}
}
