/*
 * Turns the current cart into a payment plan and opens the new plan in the client. Inside one
 * transaction scope the cart is validated, by line-item validation when serialized carts are on
 * and by the CartValidate workflow otherwise. It is then saved as a payment plan, reloaded, given
 * an address if it has none, dated, and saved again. A status message reports success, the
 * validation issues or the exception text.
 */
using System;
using System.Linq;
using EPiServer.Commerce.Order;
using Mediachase.BusinessFoundation;
using Mediachase.Commerce.Extensions;
using Mediachase.Commerce.Manager.Apps.Core.CommandHandlers.Common;
using Mediachase.Commerce.Manager.Apps.Order.CommandHandlers.OrderGroupHandlers;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Managers;

namespace Mediachase.Commerce.Manager.Apps.Order.CommandHandlers.CartHandlers
{
	public class CartCreatePaymentPlanHandler : CartCommandHandlerBase
	{
		#region OrderGroupCommandHandlerBase
		protected override bool IsCommandEnable(IOrderGroup order, CommandParameters cp)
		{
			return true;
		}

		protected override void DoCommand(IOrderGroup order, CommandParameters cp)
		{
			// Order groups that are not carts are ignored, and no status message is shown.
			var cart = order as ICart;
			if (cart != null)
			{
				var message = "Successfully created a payment plan";
				try
				{
					using (var scope = new Mediachase.Data.Provider.TransactionScope())
					{
						if (FeatureSwitch.Service.IsSerializedCartsEnabled())
						{
							var validationIssues = Mediachase.Commerce.Manager.Apps_Code.Order.OrderHelper.ValidateLineItems(cart);
							// Validation issues only replace the status message; the plan is still
							// created from the cart.
							if (validationIssues.Any())
							{
								var issues = Mediachase.Commerce.Manager.Apps_Code.Order.OrderHelper.GetValidationMessages(validationIssues);
								message = string.Join(", ", issues);
							}
						}
						else
						{
							OrderGroupWorkflowManager.RunWorkflow((Cart)cart, "CartValidate");
						}

						var orderReference = OrderRepository.Service.SaveAsPaymentPlan(cart);
						// Reloading by the returned id gives the new plan object, so its addresses
						// and dates can be set before the second save.
						IPaymentPlan newPlan = OrderRepository.Service.Load<IPaymentPlan>(orderReference.OrderGroupId);
						if (newPlan != null)
						{
							// A plan without any addresses gets one empty address.
							if (((PaymentPlan)newPlan).OrderAddresses.Count == 0)
							{
								((PaymentPlan)newPlan).OrderAddresses.Add(new OrderAddress());
							}

							// Start, end and last transaction dates all share one UTC timestamp
							// taken at creation.
							var created = DateTime.UtcNow;
							newPlan.StartDate = created;
							newPlan.EndDate = created;
							newPlan.LastTransactionDate = created;
							OrderRepository.Service.Save(newPlan);

							// Queues script that opens the new plan's view by order group id and
							// customer id when the page loads; the random key keeps each
							// registration distinct.
							Mediachase.BusinessFoundation.ClientScript.RegisterStartupScript(
								CommandManager.Page,
								CommandManager.Page.GetType(),
								Guid.NewGuid().ToString("N"),
								string.Format("CSOrderClient.ViewOrder2(\"{0}\",{1},\"{2}\");", "PaymentPlan", newPlan.OrderLink.OrderGroupId, newPlan.CustomerId),
								true);
						}

						// Reached only when every step above succeeded; an exception leaves the
						// scope without completing it.
						scope.Complete();
					}
				}
				catch (Exception ex)
				{
					// Any failure, in validation, saving or reloading, is caught here and shown as
					// text rather than propagated.
					message = "Failed to create a payment plan. Error: " + ex.Message;
				}

				CommandHandlerHelper.ShowStatusMessage(message, CommandManager);
			}
		}
		#endregion
	}
}
