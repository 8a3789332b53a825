/*
 * Edits an existing note on the order. The command is enabled only when both the base editable
 * check and the inherited order-note check pass, and running it calls the base command before
 * applying the note update taken from the command parameters.
 */
namespace Mediachase.Commerce.Manager.Order.CommandHandlers.PaymentPlanHandlers
{
    using EPiServer.Commerce.Order;

    using Mediachase.Commerce.Manager.Order.CommandHandlers.PaymentPlanHandlers;
    using Mediachase.Ibn.Web.UI;

    public class EditNoteHandler : EditableCommandHandler
    {
        protected override bool IsCommandEnable(IOrderGroup order, Mediachase.BusinessFoundation.CommandParameters commandParameters)
        {
            return base.IsCommandEnable(order, commandParameters) && IsOrderNoteCommandEnable(order, commandParameters);
        }

        protected override void DoCommand(IOrderGroup order, Mediachase.BusinessFoundation.CommandParameters commandParameters)
        {
            CHelper.RequireDataBind();
            base.DoCommand(order, commandParameters);

            UpdateNoteInOrder(order, commandParameters);
        }
    }
}
