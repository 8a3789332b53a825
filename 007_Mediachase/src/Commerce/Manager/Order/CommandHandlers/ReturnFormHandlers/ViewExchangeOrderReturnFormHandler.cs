using Mediachase.BusinessFoundation;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Managers;

namespace Mediachase.Commerce.Manager.Order.CommandHandlers.ReturnFormHandlers
{
	/// <summary>
	/// Enabled only when an exchange order exists for the return form.
	/// </summary>
	public class ViewExchangeOrderReturnFormHandler : ReturnFormCommandHandlerBase
	{
		protected override bool IsReturnCommandEnable(OrderForm returnForm, CommandParameters cp)
		{
			return ReturnExchangeManager.GetExchangeOrderForReturnForm(returnForm) != null;
		}

		/// <summary>
		/// Nothing runs on the server: the command's client action opens the exchange order's view.
		/// </summary>
		protected override void DoReturnCommand(OrderForm returnForm, CommandParameters cp)
		{
		}
	}
}
