/*
 * Enables the change-to-edit-mode command only when the base editable check passes and, if the
 * command parameters resolve to a shipment, that shipment's status is editable; when no shipment
 * resolves, the base result stands.
 */
namespace Mediachase.Commerce.Manager.Order.CommandHandlers.PaymentPlanHandlers
{
    using EPiServer.Commerce.Order;
    using Mediachase.Commerce.Orders;

    public class ChangeToEditModeEnableHandler : EditableCommandHandler
    {
        protected override bool IsCommandEnable(IOrderGroup order, Mediachase.BusinessFoundation.CommandParameters cp)
        {
            bool result = base.IsCommandEnable(order, cp);
            if (!result)
                return false;

            IShipment s = GetShipmentFromCommandParameters((IPaymentPlan)order, cp);
            if (null != s)
                result = s.OrderShipmentStatus.IsEditable();

            return result;
        }
    }
}
