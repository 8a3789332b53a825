/*
 * Deletes the selected orders of the kind named by the "class" query-string value. Shopping carts
 * are deleted by reference without being loaded. Payment plans are loaded and then deleted.
 * Anything else is handled as a purchase order, which is loaded and cancelled before it is
 * deleted.
 */
using EPiServer.Commerce.Order;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Manager.Apps.Core.CommandHandlers.Common;
using Mediachase.Commerce.Orders;
using Mediachase.Web.Console.Common;
using Mediachase.Web.Console.Controls;
using System;

namespace Mediachase.Commerce.Manager.Order.CommandHandlers
{
	public class OrderDeleteHandler : CalretecListViewSelectionHandlerBase
	{
		private Injected<IOrderRepository> _orderRepository;

		/// <summary>
		/// Returns an empty string when "class" is missing, which sends every item down the
		/// purchase-order branch.
		/// </summary>
		protected virtual string OrderType
		{
			get
			{
				return ManagementHelper.GetValueFromQueryString("class", "");
			}
		}

		protected override void ProcessSelectedItems(string[] items)
		{
			for (int i = 0; i < items.Length; i++)
			{
				string[] primaryKeyIdStringItems = CalretecListView.GetPrimaryKeyIdStringItems(items[i]);
				if (primaryKeyIdStringItems != null)
				{
					int orderGroupId = int.Parse(primaryKeyIdStringItems[0]);
					if (OrderType == "ShoppingCart")
					{
						// Cart keys have two parts: [0] is the order group id and [1] must be a
						// Guid string, or the Guid constructor throws.
						_orderRepository.Service.Delete(new OrderReference(orderGroupId, Cart.DefaultName, new Guid(primaryKeyIdStringItems[1]), typeof(ICart)));
					}
					else
					{
						IOrderGroup orderGroup = null;
						if (OrderType == "PaymentPlan")
						{
							orderGroup = _orderRepository.Service.Load<IPaymentPlan>(orderGroupId);
						}
						else
						{
							orderGroup = _orderRepository.Service.Load<IPurchaseOrder>(orderGroupId);
							// The purchase order is cancelled before it is deleted.
							PurchaseOrderProcessor.CancelOrder((IPurchaseOrder)orderGroup);
						}
						// If no order group was loaded, the item is skipped.
						if (orderGroup != null)
						{
							_orderRepository.Service.Delete(orderGroup.OrderLink);
						}
					}
				}
			}
		}
	}
}
