/*
 * Edits an order note. The command is offered only when both the base editable check and the
 * shared note check pass, and running it binds data, runs the base step, then updates the note.
 */
using EPiServer.Commerce.Order;
using Mediachase.BusinessFoundation;
using Mediachase.Ibn.Web.UI;

namespace Mediachase.Commerce.Manager.Order.CommandHandlers.PurchaseOrderHandlers
{
	public class EditNoteHandler : EditableCommandHandler
	{
		protected override bool IsCommandEnable(IOrderGroup order, CommandParameters commandParameters)
		{
			return base.IsCommandEnable(order, commandParameters) && IsOrderNoteCommandEnable(order, commandParameters);
		}

		protected override void DoCommand(IOrderGroup order, CommandParameters commandParameters)
		{
			CHelper.RequireDataBind();
			base.DoCommand(order, commandParameters);

			UpdateNoteInOrder(order, commandParameters);
		}
	}
}
