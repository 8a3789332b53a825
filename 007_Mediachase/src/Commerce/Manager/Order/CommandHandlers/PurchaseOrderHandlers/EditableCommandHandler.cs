using System;
using EPiServer.Security;
using Mediachase.BusinessFoundation;
using Mediachase.Commerce.Manager.Apps_Code.Order;
using Mediachase.Commerce.Security;
using EPiServer.Commerce.Order;

namespace Mediachase.Commerce.Manager.Order.CommandHandlers.PurchaseOrderHandlers
{
    /// <summary>
    /// Provides a base functionality for command handlers which require editing order
    /// </summary>
    public abstract class EditableCommandHandler : PurchaseOrderCommandHandlerBase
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
                // While the order is locked, only the user holding the lock may use editing
                // commands.
                return editorContactId.HasValue && editorContactId.Value == PrincipalInfo.CurrentPrincipal.GetContactId();
            }
            // An unlocked order is editable by anyone; DoCommand then locks it for the caller.
            return true;
        }

        /// <summary>
        /// When overridden in a derived class, performs the command action.
        /// </summary>
        /// <param name="order">The order group.</param>
        /// <param name="cp">The command parameters.</param>
        protected override void DoCommand(IOrderGroup order, CommandParameters cp)
        {
            // Running any editing command takes the lock for the current user.
            OrderHelper.SwitchPurchaseOrderToEditMode((IPurchaseOrder)order, PrincipalInfo.CurrentPrincipal.GetContactId());
        }
    }
}
