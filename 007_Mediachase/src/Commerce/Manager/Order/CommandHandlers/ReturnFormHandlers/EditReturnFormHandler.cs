/*
 * Allows editing of a return form only when the base checks pass and the form reports itself
 * editable.
 */
using EPiServer.Commerce.Order;
using Mediachase.BusinessFoundation;
using Mediachase.Commerce.Manager.Order.CommandHandlers.ReturnFormHandlers.Strategy;
using Mediachase.Commerce.Orders;

namespace Mediachase.Commerce.Manager.Order.CommandHandlers.ReturnFormHandlers
{
	public class EditReturnFormHandler : EditableCommandHandler
	{
		protected override bool IsReturnCommandEnable(OrderForm returnForm, CommandParameters cp)
		{
			return base.IsReturnCommandEnable(returnForm, cp) && returnForm.IsEditable();
		}
	}
}
