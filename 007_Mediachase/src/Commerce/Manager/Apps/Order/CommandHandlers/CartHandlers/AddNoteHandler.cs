/*
 * Cart command that builds a note from the command arguments, appends it to the cart resolved by
 * the base class and saves the cart. The command is always enabled.
 */
using Mediachase.BusinessFoundation.Data;
using EPiServer.Commerce.Order;
using Mediachase.Ibn.Web.UI;

namespace Mediachase.Commerce.Manager.Apps.Order.CommandHandlers.CartHandlers
{
	public class AddNoteHandler : CartCommandHandlerBase
	{
		protected override bool IsCommandEnable(IOrderGroup order, Mediachase.BusinessFoundation.CommandParameters commandParameters)
		{
			return true;
		}

		protected override void DoCommand(IOrderGroup order, Mediachase.BusinessFoundation.CommandParameters commandParameters)
		{
			CHelper.RequireDataBind();

			AddNoteToOrder(order, commandParameters);
			// AddNoteToOrder only changes the in-memory notes, so this save is what makes the note
			// persist.
			OrderRepository.Service.Save(order);
		}
	}
}
