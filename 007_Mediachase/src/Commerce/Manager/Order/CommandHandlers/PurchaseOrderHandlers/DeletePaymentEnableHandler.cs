/*
 * Enables the delete-payment command only when the base check passes and the command arguments
 * name a payment id. A payment with no status on an order that is not on hold can be deleted.
 * Otherwise its status must equal Pending.
 */
using EPiServer.Commerce.Order;
using Mediachase.BusinessFoundation;
using Mediachase.Commerce.Orders;
using Mediachase.Ibn.Web.UI;
using System;
using IOrderGroup = EPiServer.Commerce.Order.IOrderGroup;
using System.Linq;

namespace Mediachase.Commerce.Manager.Order.CommandHandlers.PurchaseOrderHandlers
{
	/// <summary>
	/// Provides the ability to enable DeletePayment command.
	/// </summary>
	public class DeletePaymentEnableHandler : EditableCommandHandler
	{
		#region Consts
		//The parameter allowed the payment to delete.
		private const string _paymentIdParameterKey = "PaymentId";
		#endregion

        protected override bool IsCommandEnable(IOrderGroup order, CommandParameters cp)
		{
			if (!base.IsCommandEnable(order, cp))
				return false;

			if (cp.CommandArguments.ContainsKey(_paymentIdParameterKey) &&
				!string.IsNullOrEmpty(cp.CommandArguments[_paymentIdParameterKey]))
			{
                int paymentId = Convert.ToInt32(cp.CommandArguments[_paymentIdParameterKey]);
                var payment = order.GetFirstForm().Payments.FirstOrDefault(x => x.PaymentId == paymentId);
                // On hold with status Pending still passes; on hold with an empty status fails.
                if (order.OrderStatus == OrderStatus.OnHold || !string.IsNullOrEmpty(payment.Status))
                {
                    return string.Equals(payment.Status, Mediachase.Commerce.Orders.PaymentStatus.Pending.ToString());
                }
                return true;
            }

			// Without a payment id argument there is nothing to delete.
			return false;
		}
	}
}
