/*
 * Leaves edit mode for the current order when the command runs, finding it by the order group id
 * in its order link; the enable check is inherited unchanged.
 */
namespace Mediachase.Commerce.Manager.Order.CommandHandlers.PaymentPlanHandlers
{
    using EPiServer.Commerce.Order;
    using Mediachase.Commerce.Manager.Apps_Code.Order;
    using Mediachase.Ibn.Web.UI;

    public class CancelEditModeHandler : EditableCommandHandler
    {
        protected override void DoCommand(IOrderGroup order, Mediachase.BusinessFoundation.CommandParameters cp)
        {
            CHelper.RequireDataBind();
            OrderHelper.ExitPurchaseOrderFromEditMode(order.OrderLink.OrderGroupId);
        }
    }
}
