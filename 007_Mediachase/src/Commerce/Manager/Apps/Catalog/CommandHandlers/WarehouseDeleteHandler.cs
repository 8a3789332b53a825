/*
 * Deletes warehouses selected in a list view, but only after checking that no active purchase
 * order has a shipment from any of them. The check runs over the whole selection first, so if any
 * warehouse is referenced, nothing is deleted. Otherwise each key is parsed, and the warehouse is
 * removed through the injected repository when it still exists.
 */
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Inventory;
using Mediachase.Commerce.Manager.Apps.Core.CommandHandlers.Common;
using Mediachase.Commerce.Orders;
using Mediachase.Web.Console.Controls;
using System;
using System.Linq;

namespace Mediachase.Commerce.Manager.Apps.Catalog.CommandHandlers
{
    /// <summary>
    /// Summary description for WarehouseDeleteHandler
    /// </summary>
    public class WarehouseDeleteHandler : CalretecListViewSelectionHandlerBase
    {
        IWarehouseRepository _warehouseRepository;

        public WarehouseDeleteHandler(IWarehouseRepository warehouseRepository)
        {
            _warehouseRepository = warehouseRepository;
        }

        /// <summary>
        /// Parameterless constructor resolves the repository from the service locator.
        /// </summary>
        public WarehouseDeleteHandler() : this(ServiceLocator.Current.GetInstance<IWarehouseRepository>())
        {
        }

        #region ProcessSelectedItems
        /// <summary>
        /// Processes the selected items.
        /// </summary>
        /// <param name="items">The items.</param>
        protected override void ProcessSelectedItems(string[] items)
        {
            //Exist processing shipment referenced the selected warehouse?
            if (ExistProcessingOrder(items))
            {
                // Thrown before the delete loop runs, so no warehouse in the selection is removed.
                throw new Exception(global::Resources.CatalogStrings.Warehouse_Delete_Error_ExistsProcessingShipment);
            } 
            
            for (int i = 0; i < items.Length; i++)
            {
                string[] pkid = CalretecListView.GetPrimaryKeyIdStringItems(items[i]);

                if (pkid != null)
                {
                    int id = int.Parse(pkid[0]);

                    // Ids that match no warehouse are skipped silently.
                    if(_warehouseRepository.Get(id) != null)
                    {
                        _warehouseRepository.Delete(id);
                    }                    
                }
            }
        }

        /// <summary>
        /// Returns true as soon as any selected warehouse's code matches a shipment's WarehouseCode
        /// in any form of an active order. Null keys and unknown warehouses are ignored. Active
        /// orders are loaded once and reused for every item.
        /// </summary>
        private bool ExistProcessingOrder(string[] items)
		{
			bool inUse = false;
			
            //Find Active orders
            EPiServer.Commerce.Order.IPurchaseOrder[] activeOrders = OrderContext.Current.FindActiveOrders();			

			//Find referenced orders
			for (int i = 0; i < items.Length; i++)
			{
				string[] pkid = CalretecListView.GetPrimaryKeyIdStringItems(items[i]);

				if (pkid != null)
				{
					int id = int.Parse(pkid[0]);

                    var warehouse = _warehouseRepository.Get(id);
                    if (warehouse != null)
                    {
                        // Compares codes with ==, so the match is exact and case-sensitive.
                        if (activeOrders.SelectMany(o => o.Forms).SelectMany(f => f.Shipments).Any(s => s.WarehouseCode == warehouse.Code))
                        {
                            return true;
                        }
                    }
				}
			}

			return inUse;
		}
        #endregion
    }
}
