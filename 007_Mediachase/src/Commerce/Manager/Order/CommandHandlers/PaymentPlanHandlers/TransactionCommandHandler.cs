/*
 * Base for payment plan transaction commands, enabled only when nobody holds the edit lock on the
 * plan, including the current user.
 */
using System;
using EPiServer;
using EPiServer.Core;
using EPiServer.Security;
using Mediachase.BusinessFoundation;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Meta;
using Mediachase.Ibn.Web.UI;
using Mediachase.Commerce.Manager.Apps_Code.Order;
using Mediachase.Commerce.Manager.Apps.Core;
using Mediachase.Commerce.Manager.Apps.Core.CommandHandlers.Common;
using Mediachase.Commerce.Orders;
using Mediachase.Web.Console.Common;

namespace Mediachase.Commerce.Manager.Order.CommandHandlers.PaymentPlanHandlers
{
    public abstract class TransactionCommandHandler : PaymentPlanCommandHandlerBase
	{
		#region CommandHandler
		protected override bool IsCommandEnable(EPiServer.Commerce.Order.IOrderGroup order, CommandParameters cp)
		{
		    Guid? usedId;
            // Unlike EditableCommandHandler, this ignores the lock holder's id, so any edit mode
            // disables the command.
            return !OrderHelper.IsPaymentPlanInEditMode(order.OrderLink.OrderGroupId, out usedId);
		}
		#endregion
	}
}
