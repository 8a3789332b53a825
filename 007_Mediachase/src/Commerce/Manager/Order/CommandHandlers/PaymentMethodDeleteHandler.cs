/*
 * Deletes the payment methods selected in a list view. Each method is identified by a Guid key and
 * loaded on its own. The first row of a copied DTO is deleted, and that copy is saved.
 */
using Mediachase.Commerce.Manager.Apps.Core.CommandHandlers.Common;
using Mediachase.Commerce.Orders.Dto;
using Mediachase.Commerce.Orders.Managers;
using Mediachase.Web.Console.Controls;
using System;

namespace Mediachase.Commerce.Manager.Order.CommandHandlers
{
	public class PaymentMethodDeleteHandler : CalretecListViewSelectionHandlerBase
	{
		protected override void ProcessSelectedItems(string[] items)
		{
			for (int i = 0; i < items.Length; i++)
			{
				string[] primaryKeyIdStringItems = CalretecListView.GetPrimaryKeyIdStringItems(items[i]);
				if (primaryKeyIdStringItems != null)
				{
					// The key must be a valid Guid string, or a FormatException stops the loop
					// after any earlier deletions were already saved.
					PaymentMethodDto paymentMethod = PaymentManager.GetPaymentMethod(new Guid(primaryKeyIdStringItems[0]), true);
					// A method that is missing or comes back with no rows is skipped.
					if (paymentMethod != null && paymentMethod.PaymentMethod.Count > 0)
					{
						PaymentMethodDto paymentMethodDto = paymentMethod.Copy() as PaymentMethodDto;
						paymentMethodDto.PaymentMethod[0].Delete();
						PaymentManager.SavePayment(paymentMethodDto);
					}
				}
			}
		}
	}
}
