/*
 * Removes the line items selected in a list view from their shipments on a payment plan. The
 * command is enabled when the base editable check passes and any shipment resolved from the
 * parameters has an editable status. Each selected row key carries a shipment id first and a line
 * item id second; rows with fewer than two key parts are skipped.
 */
namespace Mediachase.Commerce.Manager.Order.CommandHandlers.PaymentPlanHandlers
{
    using System;
    using System.Linq;
    using Mediachase.BusinessFoundation.Data;
    using Mediachase.BusinessFoundation.Data.Business;
    using EPiServer.Commerce.Order;
    using Mediachase.Commerce.Catalog.Managers;
    using Mediachase.Commerce.Catalog.Objects;
    using Mediachase.Commerce.Manager.Apps.Core.CommandHandlers.Common;
    using Mediachase.Commerce.Orders;
    using Mediachase.Commerce.Orders.Managers;
    using Mediachase.Ibn.Web.UI;
    using Mediachase.Web.Console.Common;
    using Mediachase.Web.Console.Controls;

    public class DeleteLineItemFromShipmentHandler : EditableCommandHandler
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

        protected override void DoCommand(IOrderGroup order, Mediachase.BusinessFoundation.CommandParameters cp)
        {
            CHelper.RequireDataBind();
            PaymentPlan orderGroup = (PaymentPlan)order;
            base.DoCommand(order, cp);

            foreach (string item in CommandHandlerHelper.GetCalretecListViewSelectedItems(cp, this.CommandManager).ToArray())
            {
                string[] keyFields = CalretecListView.GetPrimaryKeyIdStringItems(item);
                if (keyFields != null && keyFields.Length >= 2)
                {
                    // Int32.Parse throws on a non-numeric key part, which stops the loop and
                    // leaves the earlier removals in place.
                    int shipmentId = Int32.Parse(keyFields[0]);
                    int lineItemId = Int32.Parse(keyFields[1]);

                    // Delete line item
                    PurchaseOrderManager.RemoveLineItemFromOrder(orderGroup, lineItemId, shipmentId);
                    // Validation runs after each removal, so the cart validation workflow runs
                    // once per removed item rather than once per command.
                    OrderGroupWorkflowManager.RunWorkflow(orderGroup, "CartValidate");

                }
            }
        }
    }
}
