/*
 * Base for cart command handlers. It loads the order group as a cart, using the serialized-cart
 * repository or the shopping-cart lookup depending on a feature switch, and adds an enable check
 * for note commands. Subclasses receive that cart through the enable and invoke flow in
 * OrderGroupCommandHandlerBase.
 */
using EPiServer.Commerce.Order;
using EPiServer.ServiceLocation;
using Mediachase.BusinessFoundation;
using Mediachase.Commerce.Core.Features;
using Mediachase.Commerce.Extensions;
using Mediachase.Commerce.Manager.Apps_Code.Order;
using Mediachase.Commerce.Manager.Apps.Order.CommandHandlers.OrderGroupHandlers;
using Mediachase.Commerce.Orders;

namespace Mediachase.Commerce.Manager.Apps.Order.CommandHandlers.CartHandlers
{
	public abstract class CartCommandHandlerBase : OrderGroupCommandHandlerBase
	{
		protected Injected<IFeatureSwitch> FeatureSwitch;

		/// <summary>
		/// Returns null when no customer id is given. Otherwise the customer id only serves as a
		/// presence check, and the load goes by order group id alone.
		/// </summary>
		protected override IOrderGroup GetOrderGroup(int orderGroupId, System.Guid? customerId)
		{
			IOrderGroup cart = null;

			if (customerId != null)
			{
				if (FeatureSwitch.Service.IsSerializedCartsEnabled())
				{
					cart = OrderRepository.Service.Load<ICart>(orderGroupId);
				}
				else
				{
					cart = OrderHelper.GetShoppingCartById(orderGroupId);
				}
			}
			return cart;
		}

		/// <summary>
		/// False only when the note id argument is present but empty; a missing argument or any
		/// non-empty value enables the command.
		/// </summary>
		protected bool IsCartNoteCommandEnabled(CommandParameters cp)
		{
			if (cp.CommandArguments.ContainsKey(OrderNoteIdParameterKey)
				&& string.IsNullOrEmpty(cp.CommandArguments[OrderNoteIdParameterKey]))
			{
				return false;
			}
			else
				return true;
		}
	}
}
