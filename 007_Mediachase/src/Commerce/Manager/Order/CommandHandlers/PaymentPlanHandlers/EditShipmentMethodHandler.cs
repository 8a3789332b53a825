/*
 * Changes the shipping method of one payment plan shipment and recalculates the plan. The command
 * is enabled when the edit lock allows the current user and, if a shipment is resolved, its status
 * permits address edits. Running it first takes the edit lock through the base class, then writes
 * the method id.
 */
using System;
using EPiServer.Commerce.Order;
using Mediachase.BusinessFoundation;
using Mediachase.Ibn.Web.UI;
using Mediachase.Commerce.Manager.Apps_Code.Order;
using Mediachase.Commerce.Manager.Apps.Core.CommandHandlers.Common;
using Mediachase.Commerce.Manager.Order.CommandHandlers.PaymentPlanHandlers;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Managers;

namespace Mediachase.Commerce.Manager.Order.CommandHandlers.PaymentPlanHandlers
{
    public class EditShipmentMethodHandler : EditableCommandHandler
    {
        #region Parameters Keys
        public const string ShippingMethodIdParameterKey = "ShippingMethodId";
        #endregion

        #region CommandHandler
        protected override bool IsCommandEnable(IOrderGroup order, CommandParameters cp)
        {
            bool result = base.IsCommandEnable(order, cp);

            if (!result)
            {
                return false;
            }

            var shipment = GetShipmentFromCommandParameters((IPaymentPlan)order, cp);
            if (shipment != null)
            {
                // This uses the address-editable status rule rather than the general editable rule
                // that line item edits use.
                result = shipment.OrderShipmentStatus.IsAddressEditable();
            }
            return result;
        }

        protected override void DoCommand(IOrderGroup order, CommandParameters cp)
        {
            CHelper.RequireDataBind();
            Mediachase.Commerce.Orders.PaymentPlan po = (Mediachase.Commerce.Orders.PaymentPlan)order;
            base.DoCommand(order, cp);
            var shipment = GetShipmentFromCommandParameters(po, cp);
            if (shipment != null)
            {
                // An absent parameter yields Guid.Empty. Recalculation follows only when a
                // shipment was found, so an unresolved shipment changes nothing.
                shipment.ShippingMethodId = CommandHandlerHelper.GetValueFromCommandParameter(cp, ShippingMethodIdParameterKey, Guid.Empty);

                //Recalculate order
                OrderStatusManager.RecalculatePurchaseOrder(po);
            }
        }
        #endregion
    }
}
