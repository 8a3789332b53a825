/*
 * Updates a note on the order through a base class helper and then saves the order. The command is
 * enabled under the same note check that the delete command uses.
 */
namespace Mediachase.Commerce.Manager.Apps.Order.CommandHandlers.CartHandlers
{
    using EPiServer.Commerce.Order;
    using Mediachase.BusinessFoundation;
    using Mediachase.Commerce.Orders;

    public class EditNoteHandler : CartCommandHandlerBase
    {
        protected override bool IsCommandEnable(IOrderGroup order, CommandParameters commandParameters)
        {
            return IsCartNoteCommandEnabled(commandParameters);
        }

        protected override void DoCommand(IOrderGroup order, CommandParameters commandParameters)
        {
            UpdateNoteInOrder(order, commandParameters);
            OrderRepository.Service.Save(order);
        }
    }
}
