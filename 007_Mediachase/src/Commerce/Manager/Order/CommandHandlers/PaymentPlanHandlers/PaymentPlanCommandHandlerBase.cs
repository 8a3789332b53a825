/*
 * Shared plumbing for payment plan commands: loading the plan by id, saving it, and resolving the
 * shipment and line item a command refers to. Subclasses pass the plan in as IPaymentPlan and get
 * back items from its forms, or null when the parameters name nothing that exists.
 */
using System;
using System.Linq;
using Mediachase.BusinessFoundation;
using EPiServer.Commerce.Order;
using Mediachase.Commerce.Manager.Apps_Code.Order;
using Mediachase.Commerce.Manager.Apps.Core.CommandHandlers.Common;
using Mediachase.Commerce.Manager.Apps.Order.CommandHandlers.OrderGroupHandlers;
using Mediachase.Commerce.Orders;
using Mediachase.Web.Console.Common;

namespace Mediachase.Commerce.Manager.Order.CommandHandlers.PaymentPlanHandlers
{
    public abstract class PaymentPlanCommandHandlerBase : OrderGroupCommandHandlerBase
    {
        /// <summary>
        /// The customer id is ignored; the plan is looked up by order group id alone.
        /// </summary>
        protected override EPiServer.Commerce.Order.IOrderGroup GetOrderGroup(int orderGroupId, Guid? customerId)
        {
            return OrderHelper.GetPaymentPlanById(orderGroupId);
        }

        /// <summary>
        /// A null plan is skipped without error.
        /// </summary>
        protected void SavePaymentPlanChanges(Mediachase.Commerce.Orders.PaymentPlan paymentPlan)
        {
            if (paymentPlan != null)
            {
                // now save commerce document
                paymentPlan.AcceptChanges();
            }
        }

        /// <summary>
        /// Gets shipment from command parameters.
        /// </summary>
        /// <param name="purchaseOrder">The orders.</param>
        /// <param name="cp">The command parameters.</param>
        /// <returns></returns>
        protected IShipment GetShipmentFromCommandParameters(EPiServer.Commerce.Order.IPaymentPlan purchaseOrder, BusinessFoundation.CommandParameters cp)
        {
            // Three sources are tried in turn, the container id parameter, the shipment id
            // parameter and the query string, with 0 meaning absent at each step. Only the first
            // form's shipments are searched.
            int shipmentId = CommandHandlerHelper.GetValueFromCommandParameter(cp, ContainerIdParameterKey, 0);

            if (shipmentId == 0)
            {
                shipmentId = CommandHandlerHelper.GetValueFromCommandParameter(cp, ShipmentIdParameterKey, 0);
            }

            if (shipmentId == 0)
            {
                shipmentId = ManagementHelper.GetIntFromQueryString(ShipmentIdParameterKey);
            }

            if (shipmentId != 0)
            {
                return purchaseOrder.GetFirstForm().Shipments.FirstOrDefault(x => x.ShipmentId == shipmentId);
            }

            return null;
        }

        /// <summary>
        /// Gets the line item from command parameters.
        /// </summary>
        /// <param name="purchaseOrder">The purchase order.</param>
        /// <param name="cp">The command parameters.</param>
        /// <returns></returns>
        protected ILineItem GetLineItemFromCommandParameters(EPiServer.Commerce.Order.IPaymentPlan purchaseOrder, BusinessFoundation.CommandParameters cp)
        {
            // A missing parameter gives 0, which matches a line item only if one has that id. Line
            // items of every form are searched.
            int lineItemId = CommandHandlerHelper.GetValueFromCommandParameter(cp, LineItemIdParameterKey, 0);
            return purchaseOrder.GetAllLineItems().FirstOrDefault(li => li.LineItemId == lineItemId);
        }
    }
}
