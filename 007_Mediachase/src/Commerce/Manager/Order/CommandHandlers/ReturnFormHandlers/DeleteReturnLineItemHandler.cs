/*
 * Removes the line items selected in a list view from an editable return form. It first runs the
 * base editable command and then matches each selected id against all line items of the form. Each
 * match is removed from the form's first shipment.
 */
using EPiServer.Commerce.Order;
using Mediachase.BusinessFoundation;
using Mediachase.Commerce.Manager.Apps.Core.CommandHandlers.Common;
using Mediachase.Commerce.Manager.Apps.Order.CommandHandlers.OrderGroupHandlers;
using Mediachase.Commerce.Manager.Order.CommandHandlers.ReturnFormHandlers.Strategy;
using Mediachase.Commerce.Orders;
using Mediachase.Web.Console.Controls;
using System;
using System.Linq;

namespace Mediachase.Commerce.Manager.Order.CommandHandlers.ReturnFormHandlers
{
	public class DeleteReturnLineItemHandler : EditableCommandHandler
	{
		protected override void DoReturnCommand(OrderForm returnForm, CommandParameters cp)
		{
			Mediachase.Ibn.Web.UI.CHelper.RequireDataBind();

			// The base command runs before any line item is removed.
			base.DoReturnCommand(returnForm, cp);
			RemoveLineItemFromReturnForm(returnForm, cp);
		}

		protected void RemoveLineItemFromReturnForm(IReturnOrderForm returnForm, CommandParameters cp)
		{
			// The selected rows are read from the command parameters through the command manager.
			var lineItemIds = CommandHandlerHelper.GetCalretecListViewSelectedItems(cp, CommandManager).ToArray();
			// First throws if the return form has no shipments.
			var firstShipment = returnForm.Shipments.First();
			for (int i = 0; i < lineItemIds.Length; i++)
			{
				string[] primaryKeyIdStringItems = CalretecListView.GetPrimaryKeyIdStringItems(lineItemIds[i]);
				if (primaryKeyIdStringItems != null)
				{
					// Only the first key part is used; Convert.ToInt32 throws on a non-numeric
					// value.
					var lineItemId = Convert.ToInt32(primaryKeyIdStringItems.First());
					// The search covers every shipment of the form, but the removal below targets
					// only the first shipment's collection.
					var lineItem = returnForm.GetAllLineItems().FirstOrDefault(l => l.LineItemId == lineItemId);
					if (lineItem != null)
					{
						firstShipment.LineItems.Remove(lineItem);
					}
				}
			}
		}
	}
}
