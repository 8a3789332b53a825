/*
 * Turns the cart into a purchase order inside one data-provider transaction. The cart is
 * validated, saved as a purchase order and reloaded, and then the cart is deleted. The new order
 * is annotated, recalculated and saved again. A client script then opens the new order, and a
 * status message reports success, validation messages or the exception text.
 */
namespace Mediachase.Commerce.Manager.Apps.Order.CommandHandlers.CartHandlers
{
    using System;
    using EPiServer.Commerce.Order;
    using Mediachase.BusinessFoundation;
    using Mediachase.BusinessFoundation.Data;
    using Mediachase.Commerce.Extensions;
    using Mediachase.Commerce.Manager.Apps_Code.Order;
    using Mediachase.Commerce.Manager.Apps.Core.CommandHandlers.Common;
    using Mediachase.Commerce.Orders;
    using Mediachase.Commerce.Orders.Managers;
    using Mediachase.Commerce.Security;
    using Mediachase.Data.Provider;
    using Mediachase.Web.Console.Common;
    using Mediachase.Commerce.Manager.Apps.Order.CommandHandlers.OrderGroupHandlers;
    using EPiServer.Security;
    using System.Linq;

    public class CartCreatePurchaseOrderHandler : CartCommandHandlerBase
    {
        protected override bool IsCommandEnable(IOrderGroup order, CommandParameters cp)
        {
            return true;
        }

        protected override void DoCommand(IOrderGroup order, CommandParameters cp)
        {
            var cart = order as ICart;
            // Only carts are handled. Any other order group does nothing and shows no message.
            if (cart != null)
            {
                string statusMessage = "Successfully created purchase order";
                try
                {
                    using (Mediachase.Data.Provider.TransactionScope ts = new Mediachase.Data.Provider.TransactionScope())
                    {
                        // With serialized carts, line item problems only replace the status text,
                        // and the purchase order is still created. Otherwise the cart validation
                        // workflow runs on the concrete Cart.
                        if (FeatureSwitch.Service.IsSerializedCartsEnabled())
                        {
                            //Check Line-Item Catalog Entry Validity
                            var lineItemIssues = OrderHelper.ValidateLineItems(order);

                            if (lineItemIssues.Any())
                            {
                                var messages = OrderHelper.GetValidationMessages(lineItemIssues);
                                statusMessage = string.Join(", ", messages);
                            }
                        }
                        else
                        {
                            OrderGroupWorkflowManager.RunWorkflow((Cart)cart, OrderGroupWorkflowManager.CartValidateWorkflowName);
                        }

                        var orderResult = OrderRepository.Service.SaveAsPurchaseOrder(cart);

                        var po = OrderRepository.Service.Load<PurchaseOrder>(orderResult.OrderGroupId);

                        // The order is loaded by the id that the save returned. If it can't be
                        // loaded, the cart is kept and none of the follow-up steps run.
                        if (po != null)
                        {
                            // delete the cart
                            OrderRepository.Service.Delete(cart.OrderLink);

                            // Add an empty OrderAddress to bypass Address validation check on Save/Publish
                            if (!po.OrderAddresses.Any())
                            {
                                po.OrderAddresses.Add(new OrderAddress());
                            }

                            // The note records the current user's name and the console as its
                            // source.
                            OrderGroupCommandHandlerBase.AddNoteToOrder(po, "OrderNote_NewOrderPattern", new string[] { ManagementHelper.GetUserName(PrincipalInfo.CurrentPrincipal.GetContactId()), "ConsoleManager" });

                            // Recalculate PO.
                            OrderStatusManager.RecalculatePurchaseOrder(po);

                            // update
                            OrderRepository.Service.Save(po);

                            // A fresh GUID as the script key keeps this registration from clashing
                            // with other startup scripts on the page. The script opens the order
                            // by its id and customer id.
                            Mediachase.BusinessFoundation.ClientScript.RegisterStartupScript(CommandManager.Page, CommandManager.Page.GetType(), Guid.NewGuid().ToString("N"), String.Format("CSOrderClient.ViewOrder2(\"{0}\", {1},\"{2}\");", "PurchaseOrder", po.OrderGroupId, po.CustomerId), true);
                        }

                        // This line is reached only if no earlier step threw, so an exception
                        // leaves the scope uncompleted when it is disposed.
                        ts.Complete();
                    }
                }
                catch (Exception ex)
                {
                    // Any failure, whether in validation, saving or recalculation, becomes the
                    // status message instead of propagating.
                    statusMessage = "Failed to create Purchase Order. Error: " + ex.Message;
                }

                CommandHandlerHelper.ShowStatusMessage(statusMessage, CommandManager);
            }
        }
    }
}
