using System;
using EPiServer.Commerce.Order;
using EPiServer.Security;
using Mediachase.BusinessFoundation;
using Mediachase.Commerce.Manager.Apps_Code.Order;
using Mediachase.Commerce.Security;

namespace Mediachase.Commerce.Manager.Order.CommandHandlers.PurchaseOrderHandlers
{
    /// <summary>
    /// Represents a command handler that unlocks the purchase order from the edit mode.
    /// </summary>
    public class UnlockHandler : PurchaseOrderCommandHandlerBase
    {
        /// <summary>
        /// Determines whether the command is enabled.
        /// </summary>
        /// <param name="order">The order.</param>
        /// <param name="cp">The command parameters</param>
        /// <returns>True if command is enabled; otherwise - false.</returns>
        protected override bool IsCommandEnable(IOrderGroup order, CommandParameters cp)
        {
            Guid? editorContactId;
            if (Mediachase.Commerce.Manager.Apps_Code.Order.OrderHelper.IsPurchaseOrderInEditMode(order.OrderLink.OrderGroupId, out editorContactId))
            {
                // Unlock is offered only to users other than the lock holder, or when the lock has
                // no owner; the holder leaves through other commands.
                return !editorContactId.HasValue || editorContactId.Value != PrincipalInfo.CurrentPrincipal.GetContactId();
            }
            // An order that is not locked has nothing to unlock.
            return false;
        }

        /// <summary>
        /// When overridden in a derived class, performs the command action.
        /// </summary>
        /// <param name="order">The order group.</param>
        /// <param name="cp">The command parameters.</param>
        protected override void DoCommand(IOrderGroup order, CommandParameters cp)
        {
            OrderHelper.ExitPurchaseOrderFromEditMode(order.OrderLink.OrderGroupId);
        }
    }
}
