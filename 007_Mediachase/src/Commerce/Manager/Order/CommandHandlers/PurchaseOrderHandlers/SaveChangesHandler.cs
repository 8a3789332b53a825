using System;
using System.Data;
using System.Linq;
using EPiServer.Commerce.Order;
using EPiServer.Core;
using EPiServer.ServiceLocation;
using Mediachase.BusinessFoundation;
using Mediachase.BusinessFoundation.Data;
using Mediachase.Commerce.Manager.Apps.Core.CommandHandlers.Common;
using Mediachase.Commerce.Manager.Apps_Code.Order;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Managers;
using Mediachase.Commerce.Security;
using Mediachase.Commerce.Shared;
using Mediachase.Commerce.Orders.Search;
using Mediachase.Ibn.Web.UI;
using Mediachase.Commerce.InventoryService;

namespace Mediachase.Commerce.Manager.Order.CommandHandlers.PurchaseOrderHandlers
{
    /// <summary>
    /// Represents a command handler that saves all the order's changes to the database.
    /// </summary>
    public class SaveChangesHandler : EditableCommandHandler
    {
        /// <summary>
        /// When overridden in a derived class, performs the command action.
        /// </summary>
        /// <param name="order">The order group.</param>
        /// <param name="cp">The command parameters.</param>
        protected override void DoCommand(IOrderGroup order, CommandParameters cp)
        {
            CHelper.RequireDataBind();
            // Locks the order for the current user before the save runs.
            base.DoCommand(order, cp);
			IPurchaseOrder purchaseOrder = (IPurchaseOrder)order;
            var emptyFormResetResult = false;
            // New return forms carry a placeholder comment; it is cleared so it is never stored as
            // real text.
            foreach (var form in purchaseOrder.ReturnForms.Where(f => f.OrderFormId <= 0 && f.ReturnComment == "#UnsavedReturnForm#"))
            {
                form.ReturnComment = string.Empty;
                ((OrderForm)form).Modified = DateTime.UtcNow;
                if (!emptyFormResetResult)
                {
                    emptyFormResetResult = true;
                }
            }
            // The order being edited in the session (line items, addresses, shipment method, payments,
            // notes) is saved on every save, its change notes written first, since they read the
            // unsaved object states.
            {
                WriteOrderChangeNotes(purchaseOrder);
                OrderContext.Current.SavePurchaseOrderChanges((PurchaseOrder)purchaseOrder);
                OrderNotesManager.InitializeOrFixCache(OrderNoteTypes.System, OrderContext.Current);
                OrderNotesManager.InitializeOrFixCache(OrderNoteTypes.Custom, OrderContext.Current);
            }
        }
    }
}
