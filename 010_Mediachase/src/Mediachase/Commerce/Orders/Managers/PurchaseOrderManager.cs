using System;
using System.Collections.Generic;
using System.Linq;
using EPiServer.Commerce.Order;
using EPiServer.Commerce.Order.Internal;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Orders;

namespace Mediachase.Commerce.Orders.Managers
{
	/// <summary>
	/// Represents a storage utility that manages purchase orders.
	/// Can be used from the CMS or the business logic.
	/// </summary>
	public static class PurchaseOrderManager
	{
		/// <summary>
		/// This is resolved through the service locator when Service is read.
		/// </summary>
		private static Injected<OrderOptions> _orderOptions;

		/// <summary>
		/// Creates a new <see cref="PurchaseOrder"/> from a <see cref="Cart"/>.
		/// </summary>
		/// <param name="cart">The <see cref="Cart"/>.</param>
		/// <returns>the purchase order.</returns>
		public static PurchaseOrder GetNewPurchaseOrderFromCart(Cart cart)
		{
			if (cart == null)
			{
				throw new ArgumentNullException("cart");
			}

			// The order is initialized from a clone. The cart passed in is used again only for its
			// order number.
			Cart cartClone = (Cart)cart.Clone();
			cartClone.SetParent(cartClone);

			PurchaseOrder po = (PurchaseOrder)OrderContext.Current.PurchaseOrderClassInfo.CreateInstance();

			po.Initialize(cartClone);

			po.OrderNotes = cartClone.OrderNotes;
			po.OrderNotes.SetParent(po);

			foreach (OrderNote note in po.OrderNotes)
			{
				// These notes came from the cart clone, and their order group id is cleared rather
				// than kept.
				note.OrderGroupId = null;
			}

			// When no method is set, the cart's own GenerateOrderNumber is stored on the cart
			// passed in, not on the clone, so later calls reuse it.
			if (cart.OrderNumberMethod == null)
			{
				cart.OrderNumberMethod = cart.GenerateOrderNumber;
			}

			// The tracking number comes from calling the method with the original cart.
			po.TrackingNumber = cart.OrderNumberMethod(cart);
			// New orders start in the status set by OrderOptions.NewOrderStatus.
			po.Status = _orderOptions.Service.NewOrderStatus;

			return po;
		}

		/// <summary>
		/// This creates a PaymentPlan from a clone of the cart. Unlike the purchase order, notes
		/// and a tracking number are not copied here.
		/// </summary>
		public static PaymentPlan GetNewPaymentPlanFromCart(Cart cart)
		{
			if (cart == null)
			{
				throw new ArgumentNullException("cart");
			}

			Cart cartClone = (Cart)cart.Clone();
			cartClone.SetParent(cartClone);

			PaymentPlan po = (PaymentPlan)OrderContext.Current.PaymentPlanClassInfo.CreateInstance();

			po.Initialize(cartClone);

			po.Status = _orderOptions.Service.NewOrderStatus;

			return po;
		}

		/// <summary>
		/// Moves line item from srsShipment to dstShipment in the purchase order.
		/// This method passes now null Shipping Tax Total and All Shipments Taxes for the case when user decides to Recalculate Taxes after that (what almost always happen).
		/// To recalculate taxes it is also required that dstShipment object is the same as actual link from orderGroup.OrderForms[0].Shipments by dstShipment.ShipmentId.
		/// </summary>
		/// <param name="purchaseOrder">The purchase order.</param>
		/// <param name="lineItemId">The line item id.</param>
		/// <param name="srcShipment">The source shipment.</param>
		/// <param name="dstShipment">The destination shipment.</param>
		/// <param name="quantity">The quantity how many</param>
		public static void MoveLineItemToShipment(PurchaseOrder purchaseOrder, int lineItemId, Shipment srcShipment, Shipment dstShipment, decimal quantity)
		{
			if (purchaseOrder == null)
			{
				throw new ArgumentNullException("purchaseOrder");
			}

			MoveLineItemToShipment((OrderGroup)purchaseOrder, lineItemId, srcShipment, dstShipment, quantity);
		}

		/// <summary>
		/// Moves line item from a source shipment to a destination shipment in the <see cref="PaymentPlan"/>.
		/// </summary>
		/// <param name="plan">The plan.</param>
		/// <param name="lineItemId">The line item id.</param>
		/// <param name="srcShipment">The source shipment.</param>
		/// <param name="dstShipment">The destination shipment.</param>
		/// <param name="quantity">The quantity.</param>
		/// <exception cref="System.ArgumentNullException">plan</exception>
		public static void MoveLineItemToShipment(PaymentPlan plan, int lineItemId, Shipment srcShipment, Shipment dstShipment, decimal quantity)
		{
			if (plan == null)
			{
				throw new ArgumentNullException("plan");
			}

			MoveLineItemToShipment((OrderGroup)plan, lineItemId, srcShipment, dstShipment, quantity);
		}

		/// <summary>
		/// Moves line item from a source shipment to a destination shipment in <see cref="OrderGroup"/>.
		/// </summary>
		/// <param name="orderGroup">The order group.</param>
		/// <param name="lineItemId">The line item id.</param>
		/// <param name="srcShipment">The source shipment.</param>
		/// <param name="dstShipment">The destination shipment.</param>
		/// <param name="quantity">The quantity.</param>
		private static void MoveLineItemToShipment(OrderGroup orderGroup, int lineItemId, Shipment srcShipment, Shipment dstShipment, decimal quantity)
		{
			// Only the first order form is searched. An id that is not found there leaves the
			// order unchanged and throws nothing.
			LineItemCollection lineItems = orderGroup.OrderForms[0].LineItems;
			LineItem lineItemFound = lineItems.FindItem(lineItemId);

			if (lineItemFound != null)
			{
				// The flag is captured before anything is cloned or changed, then written back to
				// both the moved and the remaining line.
				var inventoryAllocated = lineItemFound.IsInventoryAllocated;
				
				// If the quantity has been adjusted on the shipment, clone the line item and
				// use it to preserve the real quantity in the order
				LineItem lineItem = null;
				// A partial move appends a clone to the end of the collection, so the original's
				// index, which shipments point at, does not change.
				if (lineItemFound.Quantity != quantity)
				{
					lineItem = (LineItem)lineItemFound.Clone();
					lineItem["LineItemId"] = 0;
					lineItem.ExtendedPrice = decimal.Zero;
					lineItems.Add(lineItem);
				}
				else
				{
					lineItem = lineItemFound;
				}

				// This is read after the Add, so a clone gets the last index in the collection.
				int lineItemIndex = lineItems.IndexOf(lineItem);
				if (lineItemIndex != -1)
				{
					dstShipment.AddLineItemIndex(lineItemIndex, quantity);
				}

				// Update line item's quantity
				lineItem.Quantity = quantity;
				lineItem.IsInventoryAllocated = inventoryAllocated;

				// Update the source shipment
				ShipmentCollection shipments = orderGroup.OrderForms[0].Shipments;
				// This is the original's index. It is read after any clone was appended, which
				// does not shift it.
				int indexToRemove = lineItems.IndexOf(lineItemFound);

				if (srcShipment.LineItemIndexes.Contains(indexToRemove.ToString()))
				{
					srcShipment.RemoveLineItemIndex(indexToRemove, quantity);
				}

				// Shipments refer to line items by their position in the collection. Once no
				// shipment refers to the original any more, it is dropped and every higher index
				// in every shipment moves down by one. For example, removing index 2 shifts
				// references 3 and 4 to 2 and 3.
				if (!shipments.Any(x => x.LineItemIndexes.Contains(indexToRemove.ToString())))
				{
					lineItems.Remove(lineItemFound);

					foreach (Shipment shipment in shipments)
					{
						ReindexLineItems(shipment, indexToRemove);
					}
				}
				else if (lineItemIndex != indexToRemove)
				{
					// This runs only when a clone was made. The original is still referenced and
					// keeps the remainder. For example, with 5 ordered and 2 moved, the clone
					// holds 2 and the original 3.
					lineItemFound.Quantity -= quantity;
					lineItemFound.IsInventoryAllocated = inventoryAllocated;
				}

				srcShipment.ResetLineItems();

				((IOrderGroupCalculatedAmount)orderGroup).IsTaxTotalUpToDate = false;

				// Tax flags are cleared on every shipment and line of every form, not only the two
				// shipments touched, so the next calculation redoes taxes for the whole order.
				foreach (Shipment shipment in orderGroup.OrderForms.SelectMany(f => f.Shipments))
				{
					((IShipmentCalculatedAmount)shipment).IsShippingTaxUpToDate = false;
					foreach (ILineItem item in shipment.LineItems)
					{
						((ILineItemCalculatedAmount)item).IsSalesTaxUpToDate = false;
					}
				}
			}
		}
		/// <summary>
		/// Adds the line item to shipment.
		/// </summary>
		/// <param name="orderGroup">The order group.</param>
		/// <param name="lineItemId">The line item id.</param>
		/// <param name="shipment">The shipment.</param>
		/// <param name="quantity">The quantity how many</param>
		public static void AddLineItemToShipment(OrderGroup orderGroup, int lineItemId, Shipment shipment, decimal quantity)
		{
			if (orderGroup == null)
			{
				throw new ArgumentNullException("orderGroup");
			}

			if (shipment == null)
			{
				throw new NullReferenceException("shipment");
			}

			LineItemCollection lineItems = orderGroup.OrderForms[0].LineItems;
			LineItem lineItem = lineItems.FindItem(lineItemId);
			if (lineItem == null)
			{
				throw new NullReferenceException("lineItem");
			}

			// If the quantity has been adjusted on the shipment, clone the line item and
			// use it to preserve the real quantity in the order
			if (lineItem.Quantity != quantity)
			{
				lineItem = (LineItem)lineItem.Clone();
				lineItem["LineItemId"] = 0;
				// The clone's quantity starts at zero so the += at the end leaves it at exactly
				// the requested quantity, while the original keeps its own. For example, with 5
				// ordered and 2 added, a new line of 2 sits beside the line of 5.
				lineItem.Quantity = decimal.Zero;
				lineItem.ExtendedPrice = decimal.Zero;
				lineItems.Add(lineItem);
			}

			// This is taken after the Add, so a clone gets the last index.
			int lineItemIndex = lineItems.IndexOf(lineItem);
			if (lineItemIndex != -1)
			{
				shipment.AddLineItemIndex(lineItemIndex, quantity);
			}

			lineItem.Quantity += quantity;
		}

		/// <summary>
		/// Adds the line item to shipment.
		/// </summary>
		/// <param name="purchaseOrder">The purchase order.</param>
		/// <param name="lineItemId">The line item id.</param>
		/// <param name="shipment">The shipment.</param>
		/// <param name="quantity">The quantity how many</param>
		public static void AddLineItemToShipment(PurchaseOrder purchaseOrder, int lineItemId, Shipment shipment, decimal quantity)
		{
			AddLineItemToShipment((OrderGroup)purchaseOrder, lineItemId, shipment, quantity);
		}

		/// <summary>
		/// Adds a line item to a shipment.
		/// </summary>
		/// <param name="plan">The plan.</param>
		/// <param name="lineItemId">The line item id.</param>
		/// <param name="shipment">The shipment.</param>
		/// <param name="quantity">The quantity.</param>
		public static void AddLineItemToShipment(PaymentPlan plan, int lineItemId, Shipment shipment, decimal quantity)
		{
			AddLineItemToShipment((OrderGroup)plan, lineItemId, shipment, quantity);
		}

		/// <summary>
		/// Adds the line item to shipment.
		/// </summary>
		/// <param name="purchaseOrder">The purchase order.</param>
		/// <param name="lineItemId">The line item id.</param>
		/// <param name="quantity">The quantity how many</param>
		public static void AddLineItemToFirstShipmentInOrder(PurchaseOrder purchaseOrder, int lineItemId, decimal quantity)
		{
			if (purchaseOrder == null)
			{
				throw new ArgumentNullException("purchaseOrder");
			}

			// This throws if the first form has no shipments. Later forms are not looked at.
			Shipment firstShipment = purchaseOrder.OrderForms[0].Shipments.ToArray().FirstOrDefault();
			if (firstShipment == null)
			{
				throw new NullReferenceException("firstShipment");
			}

			AddLineItemToShipment(purchaseOrder, lineItemId, firstShipment, quantity);
		}

		/// <summary>
		/// Adds a line item to first shipment in the plan.
		/// </summary>
		/// <param name="plan">The plan.</param>
		/// <param name="lineItemId">The line item id.</param>
		/// <param name="quantity">The quantity.</param>
		/// <exception cref="System.ArgumentNullException">plan</exception>
		/// <exception cref="System.NullReferenceException">firstShipment</exception>
		public static void AddLineItemToFirstShipmentInOrder(PaymentPlan plan, int lineItemId, decimal quantity)
		{
			if (plan == null)
			{
				throw new ArgumentNullException("plan");
			}

			Shipment firstShipment = plan.OrderForms[0].Shipments.ToArray().FirstOrDefault();
			if (firstShipment == null)
			{
				throw new NullReferenceException("firstShipment");
			}

			AddLineItemToShipment(plan, lineItemId, firstShipment, quantity);
		}

		/// <summary>
		/// Adds the line item to shipment detected by line item shipment info.
		/// </summary>
		/// <param name="purchaseOrder">The purchase order.</param>
		/// <param name="lineItemId">The line item id.</param>
		/// <param name="quantity">The quantity.</param>
		public static void AddLineItemToShipmentDetectedByLineItemShipmentInfo(PurchaseOrder purchaseOrder, int lineItemId, decimal quantity)
		{
			if (purchaseOrder == null)
			{
				throw new ArgumentNullException("purchaseOrder");
			}

			AddLineItemToShipmentDetectedByLineItemShipmentInfo((OrderGroup)purchaseOrder, lineItemId, quantity);
		}

		/// <summary>
		/// Adds the line item to shipment detected by line item shipment info.
		/// </summary>
		/// <param name="plan">The <see cref="PaymentPlan"/>.</param>
		/// <param name="lineItemId">The line item id.</param>
		/// <param name="quantity">The quantity.</param>
		public static void AddLineItemToShipmentDetectedByLineItemShipmentInfo(PaymentPlan plan, int lineItemId, decimal quantity)
		{
			if (plan == null)
			{
				throw new ArgumentNullException("plan");
			}

			AddLineItemToShipmentDetectedByLineItemShipmentInfo((OrderGroup)plan, lineItemId, quantity);
		}

		/// <summary>
		/// Adds the line item to shipment detected by line item shipment info.
		/// </summary>
		/// <param name="orderGroup">The order group.</param>
		/// <param name="lineItemId">The line item id.</param>
		/// <param name="quantity">The quantity.</param>
		private static void AddLineItemToShipmentDetectedByLineItemShipmentInfo(OrderGroup orderGroup, int lineItemId, decimal quantity)
		{
			OrderForm orderForm = orderGroup.OrderForms[0];
			Shipment[] shipments = orderForm.Shipments.ToArray();

			LineItemCollection lineItems = orderGroup.OrderForms[0].LineItems;
			LineItem lineItem = lineItems.FindItem(lineItemId);
			if (lineItem == null)
			{
				throw new NullReferenceException("lineItem");
			}

			int lineItemIndex = lineItems.IndexOf(lineItem);

			// find appropriate shipment. it's the one that has same shipping method id and shipping address id.
			Shipment acceptableShipment = shipments.ToArray().FirstOrDefault(x => x.ShippingMethodId == lineItem.ShippingMethodId && x.ShippingAddressId == lineItem.ShippingAddressId);
			
			// With no match, a new shipment is added to the first form, carrying the line's
			// address, method id and method name.
			if (acceptableShipment == null)	// not found
			{
				acceptableShipment = orderForm.Shipments.AddNew();
				acceptableShipment.ShippingAddressId = lineItem.ShippingAddressId;
				acceptableShipment.ShippingMethodId = lineItem.ShippingMethodId;
				acceptableShipment.ShippingMethodName = lineItem.ShippingMethodName;
			}

			// The line item's own quantity is left unchanged here, unlike in
			// AddLineItemToShipment.
			if (lineItemIndex != -1)
			{
				acceptableShipment.AddLineItemIndex(lineItemIndex, quantity);
			}
		}

		/// <summary>
		/// Removes the line item from order.
		/// </summary>
		/// <param name="purchaseOrder">The purchase order.</param>
		/// <param name="lineItemId">The line item id.</param>
		public static void RemoveLineItemFromOrder(PurchaseOrder purchaseOrder, int lineItemId)
		{
			if (purchaseOrder == null)
			{
				throw new ArgumentNullException("purchaseOrder");
			}

			// This goes straight to the shipment-based removal and skips the no-shipment branch of
			// the OrderGroup overload.
			RemoveLineItemFromOrder((IOrderGroup)purchaseOrder, lineItemId);
		}

		/// <summary>
		/// Removes the line item from order.
		/// </summary>
		/// <param name="orderGroup">The order group.</param>
		/// <param name="lineItemId">The line item id.</param>
		public static void RemoveLineItemFromOrder(OrderGroup orderGroup, int lineItemId)
		{
			OrderForm form = orderGroup.OrderForms.First();

			// If there is shipment, do it the old way
			if (form.Shipments.Any())
			{
				// The cast selects the private IOrderGroup overload. Without it, this call would
				// resolve to this same method.
				RemoveLineItemFromOrder((IOrderGroup)orderGroup, lineItemId);
				return;
			}

			// With no shipments, the line is removed from the form's own collection instead.
			LineItem item = form.LineItems.FindItem(lineItemId);
			if (item != null)
			{
				form.LineItems.Remove(item);
			}
		}

		private static void RemoveLineItemFromOrder(IOrderGroup orderGroup, int lineItemId)
		{
			IOrderForm form = orderGroup.Forms.First();
			// Nothing changes if no shipment holds the id. Otherwise the line is removed from
			// every shipment that holds it.
			if (!form.Shipments.SelectMany(s => s.LineItems).Any(l => l.LineItemId == lineItemId))
			{
				return;
			}

			foreach (var shipment in form.Shipments)
			{
				var line = shipment.LineItems.FirstOrDefault(l => l.LineItemId == lineItemId);
				if (line != null)
				{
					shipment.LineItems.Remove(line);
				}
			}
		}

		/// <summary>
		/// Removes the line item from order.
		/// </summary>
		/// <param name="orderGroup">The <see cref="IOrderGroup"/>.</param>
		/// <param name="shipmentId">The shipment id.</param>
		/// <param name="lineItemId">The line item id.</param>
		public static void RemoveLineItemFromOrder(IOrderGroup orderGroup, int shipmentId, int lineItemId)
		{
			// An unknown shipment id, or a line not in that shipment, leaves the order unchanged.
			var shipment = orderGroup.Forms.First().Shipments.FirstOrDefault(s => s.ShipmentId == shipmentId);
			if (shipment != null)
			{
				if (!shipment.LineItems.Any(l => l.LineItemId == lineItemId))
				{
					return;
				}

				var item = shipment.LineItems.FirstOrDefault(l => l.LineItemId == lineItemId);
				if (item != null)
				{
					shipment.LineItems.Remove(item);
				}
			}
		}

		/// <summary>
		/// Reindexes the line items.
		/// </summary>
		/// <param name="shipment">The shipment.</param>
		/// <param name="indexToRemove">Index of the line item to remove.</param>
		private static void ReindexLineItems(Shipment shipment, int indexToRemove)
		{
			// The selection is fixed with ToArray before the loop, so it is not re-read while the
			// shipment's indexes are being shifted. For example, after removing index 1,
			// references {0, 2, 3} become {0, 1, 2}.
			int[] lineItemIndexes = shipment.LineItemIndexes.Select(i => Convert.ToInt32(i)).Where(index => index > indexToRemove).ToArray();
			foreach (int i in lineItemIndexes)
			{
				shipment.SwapLineItemIndex(i, i - 1);
			}
		}

		/// <summary>
		/// Removes the line item from order.
		/// </summary>
		/// <param name="plan">The plan.</param>
		/// <param name="lineItemId">The line item id.</param>
		/// <exception cref="System.ArgumentNullException">plan</exception>
		public static void RemoveLineItemFromOrder(PaymentPlan plan, int lineItemId)
		{
			if (plan == null)
			{
				throw new ArgumentNullException("plan");
			}

			RemoveLineItemFromOrder((OrderGroup)plan, lineItemId);
		}

		/// <summary>
		/// Removes the line item from shipment and whole order if quantity of the lineitem matches the lineitem quantity in the shipment.
		/// </summary>
		/// <param name="orderGroup">The order group.</param>
		/// <param name="lineItemId">The line item id.</param>
		/// <param name="shipmentId">The shipment id.</param>
		public static void RemoveLineItemFromShipment(OrderGroup orderGroup, int lineItemId, int shipmentId)
		{
			if (orderGroup == null)
			{
				throw new ArgumentNullException("orderGroup");
			}

			Shipment shipment = orderGroup.OrderForms[0].Shipments.ToArray().FirstOrDefault(x => x.ShipmentId == shipmentId);
			RemoveLineItemFromShipment(orderGroup, lineItemId, shipment);
		}

		/// <summary>
		/// Removes the line item from shipment and whole order if quantity of the lineitem matches the lineitem quantity in the shipment.
		/// </summary>
		/// <param name="purchaseOrder">The purchase order.</param>
		/// <param name="lineItemId">The line item id.</param>
		/// <param name="shipmentId">The shipment id.</param>
		public static void RemoveLineItemFromShipment(PurchaseOrder purchaseOrder, int lineItemId, int shipmentId)
		{
			if (purchaseOrder == null)
			{
				throw new ArgumentNullException("purchaseOrder");
			}

			RemoveLineItemFromShipment((OrderGroup)purchaseOrder, lineItemId, shipmentId);
		}

		/// <summary>
		/// Removes the line item from shipment and whole order if quantity of the lineitem matches the lineitem quantity in the shipment.
		/// </summary>
		/// <param name="plan">The plan.</param>
		/// <param name="lineItemId">The line item id.</param>
		/// <param name="shipmentId">The shipment id.</param>
		public static void RemoveLineItemFromShipment(PaymentPlan plan, int lineItemId, int shipmentId)
		{
			if (plan == null)
			{
				throw new ArgumentNullException("plan");
			}

			RemoveLineItemFromShipment((OrderGroup)plan, lineItemId, shipmentId);
		}

		/// <summary>
		/// Removes the line item from shipment and whole order if quantity of the lineitem matches the lineitem quantity in the shipment.
		/// </summary>
		/// <param name="purchaseOrder">The purchase order.</param>
		/// <param name="lineItemId">The line item id.</param>
		/// <param name="shipment">The shipment.</param>
		public static void RemoveLineItemFromShipment(PurchaseOrder purchaseOrder, int lineItemId, Shipment shipment)
		{
			if (purchaseOrder == null)
			{
				throw new ArgumentNullException("purchaseOrder");
			}

			// -1 is passed on as the quantity and handed to RemoveLineItemIndex, instead of the
			// shipment quantity that the OrderGroup overload reads.
			RemoveLineItemFromShipment(purchaseOrder, lineItemId, shipment, -1);
		}

		/// <summary>
		/// Removes the line item from shipment and whole order if quantity of the lineitem matches the lineitem quantity in the shipment.
		/// </summary>
		/// <param name="orderGroup">The order group.</param>
		/// <param name="lineItemId">The line item id.</param>
		/// <param name="shipment">The shipment.</param>
		public static void RemoveLineItemFromShipment(OrderGroup orderGroup, int lineItemId, Shipment shipment)
		{
			if (orderGroup == null)
			{
				throw new ArgumentNullException("orderGroup");
			}

			// The shipment's full current quantity is passed on, so the final equality check holds
			// and the entry also leaves the shipment's LineItems.
			decimal quantity = Shipment.GetLineItemQuantity(shipment, lineItemId);
			RemoveLineItemFromShipment(orderGroup, lineItemId, shipment, quantity);
		}

		/// <summary>
		/// Removes the line item from shipment and whole order if quantity of the lineitem matches the lineitem quantity in the shipment.
		/// </summary>
		/// <param name="plan">The plan.</param>
		/// <param name="lineItemId">The line item id.</param>
		/// <param name="shipment">The shipment.</param>
		public static void RemoveLineItemFromShipment(PaymentPlan plan, int lineItemId, Shipment shipment)
		{
			if (plan == null)
			{
				throw new ArgumentNullException("plan");
			}

			RemoveLineItemFromShipment(plan, lineItemId, shipment, -1);
		}

		/// <summary>
		/// Removes the line item from shipment and whole order if quantity of the lineitem matches the lineitem quantity in the shipment.
		/// </summary>
		/// <param name="purchaseOrder">The purchase order.</param>
		/// <param name="lineItemId">The line item id.</param>
		/// <param name="shipment">The shipment.</param>
		/// <param name="quantity">The quantity how many</param>
		public static void RemoveLineItemFromShipment(PurchaseOrder purchaseOrder, int lineItemId, Shipment shipment, decimal quantity)
		{
			if (purchaseOrder == null)
			{
				throw new ArgumentNullException("purchaseOrder");
			}

			if (shipment == null)
			{
				throw new ArgumentNullException("shipment");
			}

			RemoveLineItemFromShipment((OrderGroup)purchaseOrder, lineItemId, shipment, quantity);
		}

		/// <summary>
		/// Removes the line item from shipment and whole order if quantity of the lineitem matches the lineitem quantity in the shipment.
		/// </summary>
		/// <param name="orderGroup">The order group.</param>
		/// <param name="lineItemId">The line item id.</param>
		/// <param name="shipment">The shipment.</param>
		/// <param name="quantity">The quantity how many</param>
		public static void RemoveLineItemFromShipment(OrderGroup orderGroup, int lineItemId, Shipment shipment, decimal quantity)
		{
			if (orderGroup == null)
			{
				throw new ArgumentNullException("orderGroup");
			}

			if (shipment == null)
			{
				throw new ArgumentNullException("shipment");
			}

			// The form and its line items come from the shipment's parent, not from OrderForms[0].
			OrderForm orderForm = shipment.Parent;
			Shipment[] shipments = orderForm.Shipments.ToArray();
			LineItemCollection lineItems = orderForm.LineItems;
			LineItem lineItem = lineItems.FindItem(lineItemId);
			// This is read before the removal below changes the shipment, and compared with the
			// requested quantity at the end.
			decimal shipmentQuantity = Shipment.GetLineItemQuantity(shipment, lineItemId);
			// An unknown line item id returns quietly, but only after the shipment has passed its
			// null check.
			if (lineItem == null)
			{
				return;
			}

			int lineItemIndex = lineItems.IndexOf(lineItem);

			// Remove the item from shipment. If quantity < 0, the item is removed entirely from the shipment.
			if (shipment.LineItemIndexes.Contains(lineItemIndex.ToString()))
			{
				shipment.RemoveLineItemIndex(lineItemIndex, quantity);
			}            

			// Update the line item, deduct the quantity to be removed from shopping cart
			if (!shipments.Any(x => x.LineItemIndexes.Contains(lineItemIndex.ToString())))
			{
				lineItems.Remove(lineItem);
				foreach (Shipment item in shipments)
				{
					ReindexLineItems(item, lineItemIndex);
				}
			}
			else
			{
				lineItem.Quantity -= quantity;
			}

			// Only a removal of the whole shipment quantity also drops the entry from the
			// shipment's LineItems.
			if (quantity == shipmentQuantity)
			{
				var lineItemToRemove = shipment.LineItems.FirstOrDefault(x => x.LineItemId == lineItemId);

				if (lineItemToRemove != null)
				{
					shipment.LineItems.Remove(lineItemToRemove);
				}
			}
		}

		/// <summary>
		/// Removes the line item from shipment and whole order if quantity of the lineitem matches the lineitem quantity in the shipment.
		/// </summary>
		/// <param name="plan">The plan.</param>
		/// <param name="lineItemId">The line item id.</param>
		/// <param name="shipment">The shipment.</param>
		/// <param name="quantity">The quantity how many</param>
		public static void RemoveLineItemFromShipment(PaymentPlan plan, int lineItemId, Shipment shipment, decimal quantity)
		{
			if (plan == null)
			{
				throw new ArgumentNullException("plan");
			}

			if (shipment == null)
			{
				throw new ArgumentNullException("shipment");
			}

			RemoveLineItemFromShipment((OrderGroup)plan, lineItemId, shipment, quantity);
		}

		/// <summary>
		/// Updates the shipment line item quantity. Warning: this method does not recalculate the shipping tax total or tax totals!
		/// </summary>
		/// <param name="purchaseOrder">The purchase order.</param>
		/// <param name="lineItemId">The line item id.</param>
		/// <param name="shipment">The shipment.</param>
		/// <param name="quantity">The quantity.</param>
		public static void UpdateShipmentLineItemQuantity(PurchaseOrder purchaseOrder, int lineItemId, Shipment shipment, decimal quantity)
		{
			if (purchaseOrder == null)
			{
				throw new ArgumentNullException("purchaseOrder");
			}

			if (shipment == null)
			{
				throw new ArgumentNullException("shipment");
			}

			LineItem lineItem = shipment.Parent.LineItems.FirstOrDefault(x => x.LineItemId == lineItemId);
			decimal shipmentQuantity = Shipment.GetLineItemQuantity(shipment, lineItemId);
			// A missing line and a line with zero quantity in this shipment both surface as a
			// NullReferenceException.
			if (lineItem == null || shipmentQuantity == decimal.Zero)
			{
				throw new NullReferenceException("lineItem");
			}

			int index = purchaseOrder.OrderForms[0].LineItems.IndexOf(lineItem);
			decimal quantityInShipment = Shipment.GetLineItemQuantity(shipment, lineItemId);
			// The order line changes by the same amount as the shipment. For example, a shipment
			// quantity of 3 set to 5 gives +2, so an order line of 10 becomes 12.
			decimal quantityModifier = quantity - quantityInShipment;

			shipment.SetLineItemQuantity(index, quantity);
			lineItem.Quantity += quantityModifier;
		}

		/// <summary>
		/// Updates the shipment line item quantity. Warning: this method does not recalculate the shipping tax total or tax totals!
		/// </summary>
		/// <param name="plan">The plan.</param>
		/// <param name="lineItemId">The line item id.</param>
		/// <param name="shipment">The shipment.</param>
		/// <param name="quantity">The quantity.</param>
		public static void UpdateShipmentLineItemQuantity(PaymentPlan plan, int lineItemId, Shipment shipment, decimal quantity)
		{
			if (plan == null)
			{
				throw new ArgumentNullException("plan");
			}

			if (shipment == null)
			{
				throw new ArgumentNullException("shipment");
			}

			LineItem lineItem = shipment.Parent.LineItems.FirstOrDefault(x => x.LineItemId == lineItemId);
			decimal shipmentQuantity = Shipment.GetLineItemQuantity(shipment, lineItemId);
			if (lineItem == null || shipmentQuantity == decimal.Zero)
			{
				throw new NullReferenceException("lineItem");
			}

			int index = plan.OrderForms[0].LineItems.IndexOf(lineItem);
			decimal quantityInShipment = Shipment.GetLineItemQuantity(shipment, lineItemId);
			// The same delta rule applies as in the PurchaseOrder overload.
			decimal quantityModifier = quantity - quantityInShipment;

			shipment.SetLineItemQuantity(index, quantity);
			lineItem.Quantity += quantityModifier;
		}

		/// <summary>
		/// Gets the purchase order line items for which an associated return line item exists on the purchase order
		/// and has quantity greater than or equal to the purchase order line item quantity.
		/// </summary>
		/// <param name="purchaseOrder"> The purchase order containing the line items to be filtered.</param>
		/// <remarks>
		/// Return line items generally will not be fulfilled until the return forms have been marked as Received. 
		/// Thus most orders with return line items will most likely not have this method return any of its line items.
		/// 
		/// Additionally this method does not take shipment information or will need to be filtered by shipment.
		/// </remarks>
		public static IEnumerable<string> GetFulfilledReturnItemCodes(IPurchaseOrder purchaseOrder)
		{
			// A null shipment means no shipment filter, so all forms are compared.
			return GetFulfilledReturnItemCodes(purchaseOrder, null);
		}

		/// <summary>
		/// Gets the purchase order line items for which an associated return line item exists on the purchase order
		/// and has quantity greater than or equal to the purchase order line item quantity. Most order forms will usually have only 1 shipment.
		/// If the purchase order is new then the original shipment will be null because there will be no return shipment to query.
		/// In that case all of the PO line items are returned if the quantities are equal or greater than that of the RMA.
		/// </summary>
		/// <param name="purchaseOrder">The purchase order.</param>
		/// <param name="originalShipment">The original shipment that belongs to the orign form of the purchase order.</param>
		/// <remarks>
		/// Return line items generally will not be fulfilled until the return forms have been marked as Received. 
		/// Thus most orders with return line items will most likely not have this method return any of its line items.
		/// </remarks>
		public static IEnumerable<string> GetFulfilledReturnItemCodes(IPurchaseOrder purchaseOrder, IShipment originalShipment)
		{
			IEnumerable<ILineItem> retLineItems = null;
			IEnumerable<ILineItem> lineItems = null;

			// Canceled return forms never count toward returned quantities.
			var returnForms = from returnOrderForm in purchaseOrder.ReturnForms where returnOrderForm.Status != ReturnFormStatus.Canceled select returnOrderForm;

			if (originalShipment != null)
			{
				// Return shipments are tied to the original through their tracking number, which
				// must equal the original ShipmentId as text.
				retLineItems = returnForms
					.SelectMany(returnOrderForm => from shipment in returnOrderForm.Shipments where shipment.ShipmentTrackingNumber == originalShipment.ShipmentId.ToString() select shipment)
					.SelectMany(s => s.LineItems);
				// When a shipment is given, only its own line items are compared.
				lineItems = originalShipment.LineItems;
			}
			else
			{
				// Without a shipment, lines from every non-canceled return form and every purchase
				// order form are pooled.
				retLineItems = returnForms.SelectMany(of => of.GetAllLineItems());
				lineItems = purchaseOrder.Forms.SelectMany(f => f.GetAllLineItems());
			}

			// Returned quantities are summed per product code across all matching return lines.
			var returnQuantities = retLineItems.GroupBy(i => i.Code)
				.ToDictionary(g => g.Key, g => g.Sum(i => i.ReturnQuantity));

			// Ordered quantities are also summed per code, so lines of 2 and 3 for one code need
			// returns of at least 5. Codes with no return are never listed. The query is deferred:
			// line items are grouped when the result is enumerated, while the return totals were
			// fixed above.
			return from oq in lineItems.GroupBy(i => i.Code).Select(g => new { Code = g.Key, Quantity = g.Sum(i => i.Quantity) })
				   where returnQuantities.TryGetValue(oq.Code, out decimal returnQuantity) && returnQuantity >= oq.Quantity
				   select oq.Code;
		}
	}
}
