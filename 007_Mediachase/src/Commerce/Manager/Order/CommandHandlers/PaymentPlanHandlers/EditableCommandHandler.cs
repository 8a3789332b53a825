/*
 * Base for payment plan commands that modify the plan, built on a per-user edit lock.
 * IsCommandEnable reads who holds the lock, and DoCommand claims it for the current contact.
 * Subclasses call base.DoCommand before changing anything, so the lock is held while they edit.
 */
using System;
using Mediachase.Commerce.Orders;
using Mediachase.BusinessFoundation;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Web.Console.Common;
using Mediachase.Commerce.Security;
using Mediachase.Commerce.Manager.Apps_Code.Order;
using Mediachase.Commerce.Manager.Apps.Core.CommandHandlers.Common;
using EPiServer.Security;

namespace Mediachase.Commerce.Manager.Order.CommandHandlers.PaymentPlanHandlers
{
    public abstract class EditableCommandHandler : PaymentPlanCommandHandlerBase
    {
        #region CommandHandler
        /// <summary>
        /// Determines whether is command enable for the specified purchase order and command parameters.
        /// </summary>
        /// <param name="order">The purchase order.</param>
        /// <param name="cp">The command parameters.</param>
        /// <returns>
        /// <c>true</c> if command is enabled, otherwise <c>false</c>.
        /// </returns>
        protected override bool IsCommandEnable(EPiServer.Commerce.Order.IOrderGroup order, CommandParameters cp)
        {
            bool result = true;
            Guid userId = PrincipalExtensions.GetContactId(PrincipalInfo.CurrentPrincipal);
            Guid? usedId;
            if (OrderHelper.IsPaymentPlanInEditMode(order.OrderLink.OrderGroupId, out usedId))
            {
                // The lifted comparison of Guid? with Guid is true for a null holder, so a plan
                // marked as in edit mode without a holder id disables the command. A plan not in
                // edit mode at all stays enabled.
                if (usedId != userId)
                {
                    result = false;
                }
            }
            return result;
        }

        protected override void DoCommand(EPiServer.Commerce.Order.IOrderGroup order, CommandParameters cp)
        {
            Guid userId = PrincipalExtensions.GetContactId(PrincipalInfo.CurrentPrincipal);
            OrderHelper.SwitchPaymentPlanToEditMode((Mediachase.Commerce.Orders.PaymentPlan)order, userId);
        }
        #endregion
    }
}
