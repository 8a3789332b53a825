/*
 * Deletes a note from the order through a base class helper and saves the order. Whether the
 * command is enabled depends on the same note check that EditNoteHandler uses.
 */
namespace Mediachase.Commerce.Manager.Apps.Order.CommandHandlers.CartHandlers
{
    using EPiServer.Commerce.Order;
    using Mediachase.BusinessFoundation;
    using Mediachase.Commerce.Orders;
    using Mediachase.Ibn.Web.UI;

    public class OrderNoteDeleteHandler : CartCommandHandlerBase
    {
        protected override bool IsCommandEnable(IOrderGroup order, CommandParameters commandParameters)
        {
            return IsCartNoteCommandEnabled(commandParameters);
        }

        protected override void DoCommand(IOrderGroup order, CommandParameters commandParameters)
        {
            CHelper.RequireDataBind();

            DeleteNoteFromOrder(order, commandParameters);
            OrderRepository.Service.Save(order);
        }
    }
}
