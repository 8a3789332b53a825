/*
 * Removes payments from the first form of a purchase order. IsCommandEnable judges the single
 * payment named by the PaymentId argument. DoCommand works on the rows selected in the list view:
 * it reads the first primary key of each row as a payment id and removes matching payments whose
 * status is empty or Pending.
 */
using System;
using System.Linq;
using EPiServer.Commerce.Order;
using Mediachase.BusinessFoundation;
using Mediachase.Commerce.Manager.Apps.Core.CommandHandlers.Common;
using Mediachase.Commerce.Orders;
using Mediachase.Ibn.Web.UI;
using Mediachase.Web.Console.Controls;

namespace Mediachase.Commerce.Manager.Order.CommandHandlers.PurchaseOrderHandlers
{
	public class DeleteSelectedPaymentHandler : EditableCommandHandler
	{
		#region Constants
		private const string PaymentIdParameterKey = "PaymentId";
		#endregion

		/// <summary>
		/// Enabled only for a non-empty PaymentId that matches a payment on the first form. When
		/// the order is on hold or the payment has a status, only a Pending payment qualifies;
		/// otherwise the command is enabled.
		/// </summary>
		protected override bool IsCommandEnable(IOrderGroup order, CommandParameters cp)
		{
			if (!base.IsCommandEnable(order, cp))
			{
				return false;
			}

			if (cp.CommandArguments.ContainsKey(PaymentIdParameterKey) && string.IsNullOrEmpty(cp.CommandArguments[PaymentIdParameterKey]))
			{
				return false;
			}

			if (cp.CommandArguments.ContainsKey(PaymentIdParameterKey) && !string.IsNullOrEmpty(cp.CommandArguments[PaymentIdParameterKey]))
			{
				var paymentId = Convert.ToInt32(cp.CommandArguments[PaymentIdParameterKey]);
				var payment = order.GetFirstForm().Payments.FirstOrDefault(x => x.PaymentId == paymentId);
				// A payment id that is not on the form disables the command.
				if (payment == null)
				{
					return false;
				}
				if (order.OrderStatus == OrderStatus.OnHold || !string.IsNullOrEmpty(payment.Status))
				{
					return string.Equals(payment.Status, PaymentStatus.Pending.ToString());
				}
				else
				{
					return true;
				}
			}
			return false;
		}

		protected override void DoCommand(IOrderGroup order, CommandParameters cp)
		{
			CHelper.RequireDataBind();
			base.DoCommand(order, cp);

			string[] ids = CommandHandlerHelper.GetCalretecListViewSelectedItems(cp, CommandManager).ToArray();
			if (ids == null)
				return;

			// Lookups use this array, which is taken before any removal. Selected rows with no key
			// or no matching payment are skipped, and payments with a non-Pending status are kept.
			var payments = order.GetFirstForm().Payments.ToArray();
			for (int i = 0; i < ids.Length; i++)
			{
				string[] plkeys = CalretecListView.GetPrimaryKeyIdStringItems(ids[i]);

				if (plkeys == null)
					continue;

				int paymentId = Convert.ToInt32(plkeys.First());
				var payment = payments.FirstOrDefault(x => x.PaymentId == paymentId);

				if (payment != null)
				{
					if (!string.IsNullOrEmpty(payment.Status))
					{
						if (payment.Status != PaymentStatus.Pending.ToString())
							continue;
					}

					order.GetFirstForm().Payments.Remove(payment);
				}
			}
		}
	}
}
