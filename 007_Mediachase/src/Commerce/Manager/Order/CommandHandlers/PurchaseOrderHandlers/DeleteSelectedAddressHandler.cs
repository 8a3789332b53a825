using EPiServer.Commerce.Order;
using Mediachase.BusinessFoundation;
using Mediachase.Commerce.Customers;
using Mediachase.Commerce.Manager.Apps.Core.CommandHandlers.Common;
using Mediachase.Commerce.Orders;
using Mediachase.Ibn.Web.UI;
using Mediachase.MetaDataPlus;
using Mediachase.Web.Console.Controls;
using System;
using System.Linq;
using IOrderGroup = EPiServer.Commerce.Order.IOrderGroup;

namespace Mediachase.Commerce.Manager.Order.CommandHandlers.PurchaseOrderHandlers
{
	/// <summary>
	/// Provides the ability to delete an address from order.
	/// </summary>
	public class DeleteSelectedAddressHandler : EditableCommandHandler
	{
		/// <summary>
		/// Determines whether delete selected address is enabled.
		/// </summary>
		/// <param name="order">The order.</param>
		/// <param name="cp">The command parameters.</param>
		/// <returns>true if the command is enabled; otherwise false.</returns>
		protected override bool IsCommandEnable(IOrderGroup order, CommandParameters cp)
		{
			return base.IsCommandEnable(order, cp);
		}

		protected override void DoCommand(IOrderGroup order, CommandParameters cp)
		{
			CHelper.RequireDataBind();

			base.DoCommand(order, cp);

            // Only order groups of the concrete type have addresses that can be deleted.
            Commerce.Orders.OrderGroup purchaseOrder = order as Commerce.Orders.OrderGroup;

            if (purchaseOrder == null)
                return;

            // Addresses are copied before deleting, so the lookups below do not read a collection
            // that changes.
            OrderAddress[] orderAddresses = purchaseOrder.OrderAddresses.ToArray();

			// Delete addresses
			string[] selectedItems = CommandHandlerHelper.GetCalretecListViewSelectedItems(cp, CommandManager).ToArray();
			for (int i = 0; i < selectedItems.Length; i++)
			{
				string[] keys = CalretecListView.GetPrimaryKeyIdStringItems(selectedItems[i]);

				if (keys != null)
				{
					int addressId = Convert.ToInt32(keys[0]);

                    OrderAddress addressToDelete = orderAddresses.FirstOrDefault(x => x.OrderGroupAddressId == addressId);

					// Selected ids that match no address on the order are ignored.
					if(addressToDelete != null)
					{
						addressToDelete.Delete();
					}
				}
			}
		}
	}
}
