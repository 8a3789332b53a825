/*
 * Changes the address of a payment plan shipment chosen through the command parameters. The enable
 * check requires the base editable test to pass and, when a shipment resolves, requires its status
 * to allow address edits. DoCommand runs the base command and insists on an AddressName argument.
 * It then clears the shipment's stored address id, applies the named address, updates the
 * warehouse codes of the shipment's line items and recalculates the plan.
 */
namespace Mediachase.Commerce.Manager.Order.CommandHandlers.PaymentPlanHandlers
{
    using System;
    using EPiServer.Commerce.Marketing;
    using EPiServer.Commerce.Order;
    using Mediachase.Commerce.Catalog.Managers;
    using Mediachase.Commerce.Catalog.Objects;
    using Mediachase.Commerce.Core;
    using Mediachase.Commerce.Manager.Apps.Core.CommandHandlers.Common;
    using Mediachase.Commerce.Manager.Apps.Order.CommandHandlers.OrderGroupHandlers;
    using Mediachase.Commerce.Orders;
    using Mediachase.Commerce.Orders.Dto;
    using Mediachase.Commerce.Orders.Managers;
    using Mediachase.Ibn.Web.UI;

    public class EditShipmentAddressHandler : EditableCommandHandler
    {
        protected override bool IsCommandEnable(IOrderGroup order, Mediachase.BusinessFoundation.CommandParameters cp)
        {
            bool result = base.IsCommandEnable(order, cp);
            if (!result)
                return false;

            IShipment s = GetShipmentFromCommandParameters((IPaymentPlan)order, cp);
            if (null != s)
                result = s.OrderShipmentStatus.IsAddressEditable();
            return result;
        }

        protected override void DoCommand(IOrderGroup order, Mediachase.BusinessFoundation.CommandParameters cp)
        {
            base.DoCommand(order, cp);

            // A missing AddressName argument throws ArgumentException, and by that point the base
            // command has already run.
            if(!cp.CommandArguments.ContainsKey(AddressNameParameterKey))
                throw new ArgumentException("Missing \"AddressName\" command argument for EditShipmentAddressHandler");

            CHelper.RequireDataBind();
            EditShipmentAddress(order, cp);
        }

        protected void EditShipmentAddress(IOrderGroup order, Mediachase.BusinessFoundation.CommandParameters cp)
        {
            PaymentPlan orderGroup = (PaymentPlan)order;

            IShipment shipment = GetShipmentFromCommandParameters(orderGroup, cp);
            // When no shipment resolves from the parameters, the edit does nothing.
            if (null == shipment)
                return;

            string name = CommandHandlerHelper.GetValueFromCommandParameter<string>(cp, AddressNameParameterKey, string.Empty);
            Shipment s = shipment as Shipment;
            if (null != s)
            {
                // The old address id is cleared before the named address is applied; only concrete
                // Shipment instances have it cleared.
                s.ShippingAddressId = null;
            }

            UpdateShippingAddress(orderGroup, shipment, name);

            OrderGroupCommandHandlerBase.UpdateShipmentLineItemsWarehouseCode(shipment);

            // Recalculation runs last, after the address and warehouse codes have changed.
            OrderStatusManager.RecalculatePurchaseOrder(orderGroup);
        }
    }
}
