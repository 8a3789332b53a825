/*
 * Turns a create-order command into a client-side startup script that opens the right editor for a
 * customer. Invoke reads the customer id and order class from the command arguments. Payment plans
 * and purchase orders go straight to a script call. Shopping carts are first loaded or created,
 * and stored if new, so the script gets a real order group id. The serialized-carts feature switch
 * decides which cart API is used.
 */
using System;
using Mediachase.BusinessFoundation;
using Mediachase.Ibn.Web.UI;
using System.Web.UI;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Manager.Apps.Core.CommandHandlers.Common;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Managers;
using EPiServer.Commerce.Order;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Core.Features;
using Mediachase.Commerce.Extensions;

namespace Mediachase.Commerce.Manager.Apps.Order.CommandHandlers
{
	/// <summary>
	/// Summary description for OrderCreateRedirectHandler.
	/// </summary>
	public class OrderCreateRedirectHandler : CommandHandlerBase
	{
		/// <summary>
		/// Services are resolved through the service locator when .Service is read; only the
		/// shopping-cart path uses them.
		/// </summary>
		private Injected<IOrderRepository> _orderRepository;
		private Injected<ICurrentMarket> _currentMarket;
		private Injected<IFeatureSwitch> _featureSwitch;

		#region Invoke
		/// <summary>
		/// Invokes the specified sender.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="element">The element.</param>
		public override void Invoke(object sender, object element)
		{
			CommandManager cm = (CommandManager)sender;

			if (cm != null)
			{
				CommandParameters prms = (CommandParameters)element;
				string customerId = prms.CommandArguments["CustomerId"];

				// CustomerId must parse as a GUID. Guid.Empty is replaced by an empty string,
				// which the scripts receive as '' and which makes the shopping-cart branch
				// register nothing.
				if (new Guid(customerId) == Guid.Empty)
					customerId = "";

				string orderClass = prms.CommandArguments["Class"];
				if (orderClass.Equals("PaymentPlan"))
				{
					// Each registration is keyed by a fresh GUID, so ScriptManager never drops it
					// as a duplicate of an earlier script on the page.
					ScriptManager.RegisterStartupScript(cm.Page, cm.Page.GetType(), Guid.NewGuid().ToString(),
						String.Format("CSOrderClient.NewPaymentPlan('{0}')", customerId), true);
				}
				else
				{
					if (orderClass.Equals("ShoppingCart"))
					{
						if (!string.IsNullOrEmpty(customerId))
						{
							int orderGroupId = 0;
							if (_featureSwitch.Service.IsSerializedCartsEnabled())
							{
								ICart cart = _orderRepository.Service.LoadOrCreateCart<ICart>(new Guid(customerId), Cart.DefaultName, _currentMarket.Service);
								// A cart not yet stored has an OrderGroupId of 0 or less; saving
								// it assigns the id that is later passed to ViewOrder2.
								if (cart.OrderLink.OrderGroupId <= 0)
								{
									_orderRepository.Service.Save(cart);
								}
								orderGroupId = cart.OrderLink.OrderGroupId;
							}
							else
							{
								Guid cid = new Guid(customerId);
								Cart cart = OrderContext.Current.GetCart(Cart.DefaultName, cid);
								// A new legacy cart gets one OrderForm named after the cart and
								// the contact's title as customer name before AcceptChanges stores
								// it.
								if (cart.OrderGroupId <= 0)
								{
									//Create form
									OrderForm form = new OrderForm();
									form.Name = cart.Name;
									cart.OrderForms.Add(form);

									cart.CustomerName = CHelper.GetEntityTitle("Contact", (Mediachase.BusinessFoundation.Data.PrimaryKeyId)cid);
									cart.AcceptChanges();
								}
								orderGroupId = cart.OrderGroupId;
							}
							// This runs only when a customer id is present, after the cart has an
							// id.
							ScriptManager.RegisterStartupScript(cm.Page, cm.Page.GetType(), Guid.NewGuid().ToString(),
							String.Format("CSOrderClient.ViewOrder2('{0}', '{1}', '{2}')", orderClass, orderGroupId.ToString(), customerId), true);
						}
					}
					else
					{
						ScriptManager.RegisterStartupScript(cm.Page, cm.Page.GetType(), Guid.NewGuid().ToString(),
							String.Format("CSOrderClient.NewPurchaseOrder('{0}')", customerId), true);
					}
				}
			}
		}
		#endregion
	}
}
