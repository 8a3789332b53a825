/*
 * Deletes a note from a payment plan under the edit lock. The command is enabled only when the
 * lock allows the current user and the base note check passes. Running it claims the lock before
 * the note is removed.
 */
using EPiServer.Commerce.Order;
using Mediachase.BusinessFoundation;
using Mediachase.Ibn.Web.UI;
using Mediachase.Commerce.Manager.Apps_Code.Order;
using Mediachase.Commerce.Manager.Apps.Core.CommandHandlers.Common;
using Mediachase.Commerce.Orders;

namespace Mediachase.Commerce.Manager.Order.CommandHandlers.PaymentPlanHandlers
{
    public class OrderNoteDeleteHandler : EditableCommandHandler
    {
        #region CommandHandler
        protected override bool IsCommandEnable(IOrderGroup order, CommandParameters commandParameters)
        {
            return base.IsCommandEnable(order, commandParameters) &&
                IsOrderNoteCommandEnable(order, commandParameters);
        }

        protected override void DoCommand(IOrderGroup order, CommandParameters commandParameters)
        {
            CHelper.RequireDataBind();
            base.DoCommand(order, commandParameters);
            DeleteNoteFromOrder(order, commandParameters);
        }
        #endregion
    }
}
