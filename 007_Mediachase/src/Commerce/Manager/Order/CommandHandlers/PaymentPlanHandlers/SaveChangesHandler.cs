using EPiServer.Commerce.Order;
using Mediachase.BusinessFoundation;
using Mediachase.Ibn.Web.UI;
using Mediachase.Commerce.Manager.Apps_Code.Order;
using Mediachase.Commerce.Manager.Apps.Core.CommandHandlers.Common;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Managers;

namespace Mediachase.Commerce.Manager.Order.CommandHandlers.PaymentPlanHandlers
{
    /// <summary>
    /// Saves the payment plan being edited in the session to the database, its change notes written
    /// first; it is enabled under the same edit-lock rule as every editable command.
    /// </summary>
    public class SaveChangesHandler : EditableCommandHandler
    {
        /// <summary>
        /// Determines whether is command enable for the specified purchase order and command parameters.
        /// </summary>
        /// <param name="order">The purchase order.</param>
        /// <param name="cp">The command parameters.</param>
        /// <returns>
        /// <c>true</c> if command is enabled, otherwise <c>false</c>.
        /// </returns>
        protected override bool IsCommandEnable(IOrderGroup order, CommandParameters cp)
        {
            return base.IsCommandEnable(order, cp);
        }

        protected override void DoCommand(IOrderGroup order, CommandParameters cp)
        {
            CHelper.RequireDataBind();
            base.DoCommand(order, cp);
            // The change notes read the unsaved object states, so they are written before the save.
            WriteOrderChangeNotes(order);
            SavePaymentPlanChanges((PaymentPlan)order);
            OrderNotesManager.InitializeOrFixCache(OrderNoteTypes.System, OrderContext.Current);
            OrderNotesManager.InitializeOrFixCache(OrderNoteTypes.Custom, OrderContext.Current);
        }
    }
}
