/*
 * Decides whether a return command is enabled for a return form. When the base check passes, it
 * finds a shipment from the command parameters, or else the form's original shipment, and enables
 * the command only if that shipment still has a returnable line item not already on the form.
 */
using EPiServer.Commerce.Order;
using Mediachase.BusinessFoundation;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Managers;
using System.Linq;
using Mediachase.Commerce.Manager.Order.CommandHandlers.ReturnFormHandlers.Strategy;

namespace Mediachase.Commerce.Manager.Apps.Order.CommandHandlers.ReturnFormHandlers
{
    public class CreateReturnLineItemHandler : EditableCommandHandler
    {
        protected override bool IsReturnCommandEnable(OrderForm returnForm, CommandParameters cp)
        {
            bool enable = base.IsReturnCommandEnable(returnForm, cp);
            if (enable)
            {
                var shipment = GetShipmentFromCommandParameters((IPurchaseOrder)returnForm.Parent, cp);
                if (shipment == null)
                {
                    shipment = ReturnExchangeManager.GetReturnFormOriginalShipment(returnForm);
                }
                // When no shipment is found, the base result is returned unchanged.
                if (shipment != null)
                {
                    var availableLineItemsForReturn = ReturnExchangeManager.GetAvailableForReturnLineItems((Shipment)shipment);
                    var returnLineItemsOriginalIds = returnForm.LineItems.Select(x => x.OrigLineItemId);

                    // Return items are matched to shipment items by OrigLineItemId. For example,
                    // with returnable items 1 and 2 and a form holding item 1, item 2 remains and
                    // the command is enabled; it is disabled once both are on the form.
                    enable = availableLineItemsForReturn.Where(x => !returnLineItemsOriginalIds.Contains(x.LineItemId)).Count() > 0;
                }
            }

            return enable;
        }
    }
}
