using EPiServer.Commerce.Order;
using Mediachase.BusinessFoundation;
using Mediachase.Ibn.Web.UI;
using Mediachase.Commerce.Manager.Apps_Code.Order;
using Mediachase.Commerce.Manager.Apps.Core.CommandHandlers.Common;
using Mediachase.Commerce.Orders;

namespace Mediachase.Commerce.Manager.Order.CommandHandlers.PaymentPlanHandlers
{
    /// <summary>
    /// Has no behaviour of its own; it is enabled under the same edit-lock rule as every editable
    /// command.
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
    }
}
