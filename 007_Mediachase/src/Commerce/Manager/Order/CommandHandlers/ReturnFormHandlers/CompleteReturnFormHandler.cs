/*
 * Enables its command only when the base checks pass and the return form is awaiting completion.
 */
using EPiServer.Commerce.Order;
using Mediachase.BusinessFoundation;
using Mediachase.Commerce.Manager.Order.CommandHandlers.ReturnFormHandlers.Strategy;
using Mediachase.Commerce.Orders;

namespace Mediachase.Commerce.Manager.Order.CommandHandlers.ReturnFormHandlers
{
	public class CompleteReturnFormHandler : TransactionCommandHandler
	{
		protected override bool IsReturnCommandEnable(OrderForm returnForm, CommandParameters cp)
		{
			// IsAwaitingCompletion is evaluated only when the base check already returned true.
			var isEnabled = base.IsReturnCommandEnable(returnForm, cp);
			if (isEnabled)
			{
				isEnabled = returnForm.IsAwaitingCompletion();
			}

			return isEnabled;
		}

		protected override void DoReturnCommand(OrderForm returnForm, CommandParameters cp)
		{
		}
	}
}
