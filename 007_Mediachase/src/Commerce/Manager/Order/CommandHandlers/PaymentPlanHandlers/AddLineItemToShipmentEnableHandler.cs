using EPiServer.Commerce.Order;
using Mediachase.BusinessFoundation;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Manager.Apps_Code.Order;
using Mediachase.Commerce.Manager.Order.CommandHandlers.PurchaseOrderHandlers;

namespace Mediachase.Commerce.Manager.Order.CommandHandlers.PaymentPlanHandlers
{
    /// <summary>
    /// Represents payment plan command handler that determines whether line items can be added to the shipment.
    /// </summary>
    public class AddLineItemToShipmentEnableHandler : EditableCommandHandler
    {
        /// <summary>
        /// Determines whether the command is enabled.
        /// </summary>
        /// <param name="order">The order.</param>
        /// <param name="cp">The command parameters</param>
        /// <returns>True if command is enabled; otherwise - false.</returns>
        protected override bool IsCommandEnable(IOrderGroup order, CommandParameters cp)
        {
            bool retVal = base.IsCommandEnable(order, cp);
            if (!retVal)
                return false;

            // The order is treated as a payment plan here; with no shipment id given the edit-lock
            // check alone decides.
            IShipment shipment = GetShipmentFromCommandParameters((EPiServer.Commerce.Order.IPaymentPlan)order, cp);
            if (shipment != null)
                retVal = shipment.OrderShipmentStatus.IsEditable();

            return retVal;
        }
    }
}
