/*
 * Cancels a payment plan. The command is enabled only when the base transaction check passes and
 * the plan reports that it can be cancelled. Running it cancels the plan through the processor,
 * deactivates it, sets its cycle limit to 1, records a status-change note and saves the plan.
 */
namespace Mediachase.Commerce.Manager.Order.CommandHandlers.PaymentPlanHandlers
{
    using EPiServer.Commerce.Order;
    using EPiServer.Framework.Localization;
    using Mediachase.Commerce.Core;
    using Mediachase.Commerce.Manager.Apps.Order.CommandHandlers.OrderGroupHandlers;
    using Mediachase.Commerce.Orders;
    using Mediachase.Commerce.Orders.Managers;
    using Mediachase.Commerce.Orders.Search;
    using Mediachase.Ibn.Web.UI;

    public class CancelPaymentPlanHandler : TransactionCommandHandler
    {
        protected override bool IsCommandEnable(IOrderGroup order, Mediachase.BusinessFoundation.CommandParameters cp)
        {
            return base.IsCommandEnable(order, cp) && ((IPaymentPlan)order).CanBeCancelled();
        }

        protected override void DoCommand(IOrderGroup order, Mediachase.BusinessFoundation.CommandParameters cp)
        {
            CHelper.RequireDataBind();
            PaymentPlan orderGroup = (PaymentPlan)order;
            PaymentPlanProcessor.CancelPaymentPlan(orderGroup);
            orderGroup.IsActive = false;
            orderGroup.MaxCyclesCount = 1;

            // add note to order
            OrderGroupCommandHandlerBase.AddNoteToOrder(orderGroup, 
                "OrderNote_ChangeOrderStatusPattern",
                new string[] { orderGroup.Status });

            // Saving comes last so that the deactivation, the cycle limit and the note are
            // persisted together.
            SavePaymentPlanChanges(orderGroup);
        }
    }
}
