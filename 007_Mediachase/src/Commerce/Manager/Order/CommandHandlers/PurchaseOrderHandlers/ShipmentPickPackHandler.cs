/*
 * Puts shipments selected in a list view onto a pick list, creating the list when no target id is
 * given. DoCommand reads the warehouse, list id, list name and semicolon-separated item keys from
 * the command parameters, resolves or creates the pick list, then uses GetSelectedShipments to
 * group the shipments by purchase order. Each packable shipment from the chosen warehouse is added
 * to the list, and its order is noted and saved. The edit-mode lock is tested per order inside
 * that loop, not in IsCommandEnable.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using EPiServer.Commerce.Order;
using EPiServer.Security;
using Mediachase.BusinessFoundation;
using Mediachase.Commerce.Manager.Apps.Core.CommandHandlers.Common;
using Mediachase.Commerce.Manager.Apps_Code.Order;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Dto;
using Mediachase.Commerce.Orders.Managers;
using Mediachase.Commerce.Security;
using Mediachase.Commerce.Shared;
using Mediachase.Web.Console.Controls;
using Mediachase.Ibn.Web.UI;

namespace Mediachase.Commerce.Manager.Order.CommandHandlers.PurchaseOrderHandlers
{
    /// <summary>
    /// Represents a command that combines shipments into pick and pack lists.
    /// </summary>
    public class ShipmentPickPackHandler : TransactionCommandHandler
    {
        /// <summary>
        /// The key of the command parameter which stores the warehouse code.
        /// </summary>
        public const string WarehouseCodeParameterKey = "WarehouseCode";

        /// <summary>
        /// The key of the command parameter which stores the pick list's name.
        /// </summary>
        public const string NewPickListNameParameterKey = "NewPickListName";

        /// <summary>
        /// The key of the command parameter which stores the pick list's identifier.
        /// </summary>
        public const string TargetPickListIdParameterKey = "TargetPickListId";

        /// <summary>
        /// The key of the command parameter which stores the items' keys.
        /// </summary>
        public const string ItemsParameterKey = "Items";

        /// <summary>
        /// Determines whether the command is enabled.
        /// </summary>
        /// <param name="order">The order.</param>
        /// <param name="cp">The command parameters</param>
        /// <returns>True if command is enabled; otherwise - false.</returns>
        protected override bool IsCommandEnable(IOrderGroup order, CommandParameters cp)
        {
            // Returning true bypasses the inherited edit-mode check, so the lock is tested only
            // per order in DoCommand.
            return true;
        }

        /// <summary>
        /// When overridden in a derived class, performs the command action.
        /// </summary>
        /// <param name="order">The order group.</param>
        /// <param name="cp">The command parameters.</param>
        protected override void DoCommand(IOrderGroup order, CommandParameters cp)
        {
            CHelper.RequireDataBind();
            string warehouseCode = CommandHandlerHelper.GetValueFromCommandParameter(cp, WarehouseCodeParameterKey, string.Empty);
            // -1 is both the default when the parameter is missing and the signal to create a new
            // pick list below.
            int pickListId = CommandHandlerHelper.GetValueFromCommandParameter(cp, TargetPickListIdParameterKey, -1);
            string pickListName = CommandHandlerHelper.GetValueFromCommandParameter(cp, NewPickListNameParameterKey, string.Empty);
            string items = CommandHandlerHelper.GetValueFromCommandParameter(cp, ItemsParameterKey, string.Empty);

            char[] splitChars = { ';' };
            // Empty entries are dropped, so "a;b;;c" gives three keys and an empty parameter gives
            // none.
            string[] itemsValue = items.Split(splitChars, StringSplitOptions.RemoveEmptyEntries);

            PickListDto.PickListRow pickList = null;
            if (pickListId == -1)
            {
                var pickListDto = new PickListDto();
                // The row records the name, current UTC time, the current contact id as text and
                // the warehouse code, and is saved before any shipment is touched, so it exists
                // even if no shipment qualifies.
                pickList = pickListDto.PickList.AddPickListRow(pickListName, DateTime.UtcNow, PrincipalInfo.CurrentPrincipal.GetContactId().ToString(), warehouseCode);
                PickListManager.SaveDto(pickListDto);
            }
            else
            {
                // The lookup runs against a copy of the pick list DTO.
                pickList = PickListManager.GetPickListById((PickListDto)PickListManager.GetDto().Copy(), pickListId);
            }

            Dictionary<IPurchaseOrder, IEnumerable<IShipment>> purchases = GetSelectedShipments(itemsValue);
            foreach (IPurchaseOrder purchaseOrder in purchases.Keys)
            {
                // Shipments from other warehouses or that cannot be packed are skipped without a
                // message.
                foreach (IShipment shipment in purchases[purchaseOrder].Where(x => x.WarehouseCode == warehouseCode && x.CanBePacked()))
                {
                    Guid? editorContactId;
                    if (Apps_Code.Order.OrderHelper.IsPurchaseOrderInEditMode(purchaseOrder.OrderLink.OrderGroupId, out editorContactId) &&
                        editorContactId != PrincipalInfo.CurrentPrincipal.GetContactId())
                    {
                        continue;
                    }

                    shipment.PickListId = pickList.PickListId;
                    // PickListId is set on the shipment first and the processor receives that same
                    // value.
                    ShipmentProcessor.AddShipmentToPicklist(purchaseOrder, shipment, shipment.PickListId.Value);
                    AddNoteToOrder(purchaseOrder, "OrderNote_ChangeShipmentStatusPattern", shipment.ShipmentId.ToString(), shipment.OrderShipmentStatus.ToString());
					this.SavePurchaseOrderChanges(purchaseOrder);
				}
			}
        }

        protected static Dictionary<IPurchaseOrder, IEnumerable<IShipment>> GetSelectedShipments(string[] selectedItems)
        {
            Dictionary<IPurchaseOrder, IEnumerable<IShipment>> purchases = new Dictionary<IPurchaseOrder, IEnumerable<IShipment>>();
            // A null array yields an empty dictionary.
            if (selectedItems == null)
            {
                return purchases;
            }

            for (int i = 0; i < selectedItems.Length; i++)
            {
                string[] values = CalretecListView.GetPrimaryKeyIdStringItems(selectedItems[i]);
                // Keys that split into fewer than three parts are skipped; parts beyond the third
                // are ignored.
                if (values == null || values.Length < 3)
                    continue;

                // The first part is the order group id and the second the shipment id; non-numeric
                // text makes Convert.ToInt32 throw, as a malformed third part does in the Guid
                // constructor.
                var purchaseOrderId = Convert.ToInt32(values[0]);
                var shipmentId = Convert.ToInt32(values[1]);
                var accountKey = new Guid(values[2]);

                Mediachase.Commerce.Orders.PurchaseOrder purchaseOrder = Apps_Code.Order.OrderHelper.GetPurchaseOrderById(purchaseOrderId);
                // A missing order aborts the whole parse with an exception instead of skipping
                // that item.
                if (purchaseOrder == null)
                    throw new InvalidOperationException(string.Format("OrderGroupId {0} not found.", purchaseOrderId));

                // Only the order's first form is searched; an id not found there adds null to the
                // list.
                var shipment = purchaseOrder.GetFirstForm().Shipments.FirstOrDefault(x => x.ShipmentId == shipmentId);

                // The stored value is always a List<IShipment> created below, so the cast holds.
                if (purchases.ContainsKey(purchaseOrder))
                {
                    ((List<IShipment>)purchases[purchaseOrder]).Add(shipment);
                }
                else
                {
                    purchases.Add(purchaseOrder, new List<IShipment> {shipment});
                }
            }

            return purchases;
        }
    }
}
