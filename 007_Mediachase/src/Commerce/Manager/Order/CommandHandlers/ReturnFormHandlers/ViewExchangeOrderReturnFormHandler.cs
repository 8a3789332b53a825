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
	}
}
