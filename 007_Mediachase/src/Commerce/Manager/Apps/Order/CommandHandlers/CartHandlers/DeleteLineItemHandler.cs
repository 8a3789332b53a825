/*
 * Removes the line items selected in the list view from the order's first form and clears their
 * manual discounts. The handler then revalidates the order and saves it. Any validation warnings
 * are shown afterwards as one comma-joined status message.
 */
namespace Mediachase.Commerce.Manager.Apps.Order.CommandHandlers.CartHandlers
{
    using EPiServer.Commerce.Order;
    using Mediachase.BusinessFoundation;
    using Mediachase.BusinessFoundation.Data;
    using Mediachase.Commerce.Extensions;
    using Mediachase.Commerce.Manager.Apps_Code.Order;
    using Mediachase.Commerce.Manager.Apps.Core.CommandHandlers.Common;
    using Mediachase.Commerce.Orders;
    using Mediachase.Commerce.Orders.Managers;
    using Mediachase.Ibn.Web.UI;
    using Mediachase.Web.Console.Controls;
    using System.Linq;
    using System.Collections.Generic;

    public class DeleteLineItemHandler : CartCommandHandlerBase
    {
        protected override bool IsCommandEnable(IOrderGroup order, CommandParameters cp)
        {
            return true;
        }

        protected override void DoCommand(IOrderGroup order, CommandParameters cp)
        {
            CHelper.RequireDataBind();
            IOrderForm form = order.GetFirstForm();
            // Each selected entry is a list view key whose first part is the numeric line item id.
            // int.Parse throws if that part is not a number.
            string[] lineItemIds = CommandHandlerHelper.GetCalretecListViewSelectedItems(cp, CommandManager).ToArray();

            for (int i = 0; i < lineItemIds.Length; i++)
            {
                string[] ss = CalretecListView.GetPrimaryKeyIdStringItems(lineItemIds[i]);
                if (ss != null)
                {
                    int lineItemId = int.Parse(ss[0]);
                    // Ids that are not found among the form's line items are skipped.
                    ILineItem lineItem = form.GetAllLineItems().FirstOrDefault(l => l.LineItemId == lineItemId);
                    if (lineItem != null)
                    {
                        // When shipments exist, the line item is removed from the shipment that
                        // holds it. Without shipments, the item is deleted directly, and only if it is
                        // a LineItem.
                        if (form.Shipments.Any())
                        {
                            form.Shipments.First(s => s.LineItems.Contains(lineItem)).LineItems.Remove(lineItem);
                        }
                        else if (lineItem is LineItem)
                        {
                            ((LineItem)lineItem).Delete();
                        }

                        // The removed item's code is passed so that OrderHelper can drop the
                        // manual discounts tied to it.
                        OrderHelper.RemoveManualDiscounts(form, lineItem.Code);
                    }
                }
            }

            // Starts as an empty sequence so the final Any check works when validation reports
            // nothing.
            IEnumerable<string> warnings = Enumerable.Empty<string>();

            if (FeatureSwitch.Service.IsSerializedCartsEnabled())
            {
                //Check Line-Item Catalog Entry Validity
                var lineItemIssues = OrderHelper.ValidateLineItems(order);

                if (lineItemIssues.Any())
                {
                    warnings = OrderHelper.GetValidationMessages(lineItemIssues);
                }
            }
            else
            {
                //Workflow CartValidate Warnings
                warnings = OrderGroupWorkflowManager.GetWarningsFromWorkflowResult(
                                OrderGroupWorkflowManager.RunWorkflow((Cart)order, OrderGroupWorkflowManager.CartValidateWorkflowName));
            }

            // The order is saved whether or not validation produced warnings.
            OrderRepository.Service.Save(order);

            if (warnings.Any())
                CommandHandlerHelper.ShowStatusMessage(string.Join(", ", warnings), CommandManager);
        }
    }
}
