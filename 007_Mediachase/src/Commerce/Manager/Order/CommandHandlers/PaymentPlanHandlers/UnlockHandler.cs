/*
 * Command that takes a payment plan out of edit mode, offered only when the plan is in edit mode
 * and the recorded editor differs from the current user.
 */
using System;
using Mediachase.BusinessFoundation;
using Mediachase.Commerce.Manager.Apps_Code.Order;
using Mediachase.Commerce.Security;
using EPiServer.Commerce.Order;
using EPiServer.Security;

namespace Mediachase.Commerce.Manager.Order.CommandHandlers.PaymentPlanHandlers
{
	public class UnlockHandler :PaymentPlanCommandHandlerBase
	{	
		protected override bool IsCommandEnable(IOrderGroup order, CommandParameters cp)
		{
			Guid? orderInEdit;
			if (OrderHelper.IsPaymentPlanInEditMode(order.OrderLink.OrderGroupId, out orderInEdit))
			{
				// A user who holds the edit lock themselves does not get this command; it is for
				// releasing a lock held by another contact.
				return orderInEdit != PrincipalInfo.CurrentPrincipal.GetContactId();
			}

			return false;
		}

		protected override void DoCommand(IOrderGroup order, CommandParameters cp)
		{
			OrderHelper.ExitPaymentPlanFromEditMode(order.OrderLink.OrderGroupId);
		}

	}
}
