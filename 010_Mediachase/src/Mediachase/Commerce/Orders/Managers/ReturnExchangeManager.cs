using System;
using System.Collections.Generic;
using System.Linq;
using EPiServer;
using EPiServer.Commerce.Order;
using EPiServer.Commerce.Order.Internal;
using EPiServer.Framework.Cache;
using EPiServer.ServiceLocation;
using EPiServer.Core.Internal;
using EPiServer.Security;
using Mediachase.Commerce.Engine;
using Mediachase.Commerce.Security;

namespace Mediachase.Commerce.Orders.Managers
{
    /// <summary>
    /// Static helpers that build and query return forms, return line items, return shipments and
    /// exchange orders on a purchase order. Nothing here saves to the database; callers persist the
    /// order group.
    /// </summary>
    public static class ReturnExchangeManager
    {
        public const string ReturnFormRecalculateWorkflowName = "ReturnFormRecalculateWorkflow";
        public const string ReturnFormCompleteWorkflowName = "ReturnFormCompleteWorkflow";

        private static readonly Injected<ExecutionManager> _executionManager;

        /// <summary>
        /// Return order form name must be equals to "ReturnForm".
        /// Adds the new return to purchase order.
        /// </summary>
        /// <param name="purchaseOrder">The purchase order.</param>
        /// <returns>Created return order form</returns>
        /// <exception cref="System.ArgumentNullException"></exception>
        public static OrderForm AddNewReturnFormToPurchaseOrder(PurchaseOrder purchaseOrder)
        {
            if (purchaseOrder == null)
            {
                throw new ArgumentNullException(nameof(purchaseOrder));
            }

            // The new form always points back to the first order form, so an order with several
            // forms has every return tied to OrderForms[0]. An order with no forms throws here.
            var returnForm = purchaseOrder.ReturnOrderForms.AddNew();
            returnForm.Name = OrderForm.ReturnName;
            returnForm.OrigOrderFormId = purchaseOrder.OrderForms[0].OrderFormId;
            returnForm.ReturnType = "Refund";
            // New returns always start as AwaitingStockReturn and as a refund. The status helpers
            // treat that as the only editable state.
            returnForm.Status = ReturnFormStatus.AwaitingStockReturn.ToString();
            // The RMA number is produced by the form's own number method, so the form must already
            // have its name and parent set before this line runs.
            returnForm.RMANumber = returnForm.ReturnFormNumberMethod(returnForm);
            // The creator is the contact of the current principal, so a call outside a user
            // context records whatever contact that principal resolves to.
            returnForm.CreatorId = PrincipalInfo.CurrentPrincipal.GetContactId().ToString();
            return returnForm;
        }

        /// <summary>
        /// Adds the new return line item to return form.
        /// </summary>
        /// <param name="returnForm">The return form.</param>
        /// <param name="origLineItem">The original line item.</param>
        /// <param name="returnQuantity">The return quantity.</param>
        /// <param name="returnReason">The return reason.</param>
        /// <returns>Created return line item</returns>
        /// <exception cref="System.ArgumentNullException">
        /// returnForm
        /// or
        /// origLineItem
        /// </exception>
        /// <exception cref="System.ArgumentOutOfRangeException"></exception>
        public static LineItem AddNewReturnLineItemToReturnForm(OrderForm returnForm, LineItem origLineItem, decimal returnQuantity, string returnReason)
        {
            if (returnForm == null)
            {
                throw new ArgumentNullException(nameof(returnForm));
            }

            if (origLineItem == null)
            {
                throw new ArgumentNullException(nameof(origLineItem));
            }

            // Only an upper bound is checked. A return quantity of zero or below is accepted. The
            // limit is the line's full quantity, not what is still left after earlier returns;
            // GetAvailableForReturnQuantity gives that figure.
            if (returnQuantity > origLineItem.Quantity)
            {
                throw new ArgumentOutOfRangeException(nameof(returnQuantity));
            }

            // Built through the configured line item class info, so custom line item subclasses
            // are created and the cast to LineItem must hold for them.
            var returnLineItem = (LineItem)OrderContext.Current.LineItemClassInfo.CreateInstance();
            returnLineItem.Code = origLineItem.Code;
            returnLineItem.Catalog = origLineItem.Catalog;
            returnLineItem.ParentCatalogEntryId = origLineItem.ParentCatalogEntryId;
            returnLineItem.OrigLineItemId = origLineItem.LineItemId;
            returnLineItem.DisplayName = origLineItem.DisplayName;
            returnLineItem.ListPrice = origLineItem.ListPrice;
            returnLineItem.PlacedPrice = origLineItem.PlacedPrice;
            returnLineItem.ExtendedPrice = origLineItem.ExtendedPrice;
            returnLineItem.SetOrderDiscountValue(origLineItem.GetOrderDiscountValue());
            returnLineItem.SetEntryDiscountValue(origLineItem.GetEntryDiscountValue());
            returnLineItem.OrigLineItemId = origLineItem.LineItemId;
            // Quantity keeps the original line's full amount. The amount being returned is carried
            // only in ReturnQuantity, and the availability count reads that field.
            returnLineItem.Quantity = origLineItem.Quantity;
            returnLineItem.InventoryStatus = origLineItem.InventoryStatus;
            returnLineItem.ReturnQuantity = returnQuantity;
            returnLineItem.ReturnReason = returnReason;
            returnLineItem.IsGift = origLineItem.IsGift;
            ((ILineItem)returnLineItem).TaxCategoryId = ((ILineItem)origLineItem).TaxCategoryId;

            //Copy shipment info from exchange
            if (returnForm.Shipments.Count == 0)
            {
                // Return form shipments are copied from the first shipment of the original line's
                // form, and only when the form has none yet. Every return line then goes into that
                // single shipment, whichever original shipment it came from.
                var shp = origLineItem.Parent.Shipments[0];
                AddNewShipmentToReturnForm(returnForm, shp);
            }

            // A return form holds exactly one shipment. All return lines are added to
            // Shipments[0].
            returnForm.Shipments[0].LineItems.Add(returnLineItem);

            return returnLineItem;
        }

        /// <summary>
        /// Adds the new shipment to return form.
        /// </summary>
        /// <param name="returnForm">The return form.</param>
        /// <param name="orginalShipment">The original shipment to copy from this shipment.</param>
        /// <returns>Created shipment</returns>
        /// <exception cref="System.ArgumentNullException">
        /// returnForm
        /// or
        /// orginalShipment
        /// </exception>
        public static Shipment AddNewShipmentToReturnForm(OrderForm returnForm, Shipment orginalShipment)
        {
            if (returnForm == null)
            {
                throw new ArgumentNullException(nameof(returnForm));
            }

            if (orginalShipment == null)
            {
                throw new ArgumentNullException(nameof(orginalShipment));
            }

            // Repeat calls return the existing shipment and ignore orginalShipment, so the first
            // shipment copied is the one that counts.
            if (returnForm.Shipments.Count > 0)
            {
                return returnForm.Shipments[0];
            }

            var shipment = (Shipment)OrderContext.Current.ShipmentClassInfo.CreateInstance();
            shipment.OrderGroupId = returnForm.Parent.OrderGroupId;
            shipment.ShippingAddressId = orginalShipment.ShippingAddressId;
            shipment.ShippingMethodId = orginalShipment.ShippingMethodId;
            shipment.ShippingMethodName = orginalShipment.ShippingMethodName;
            // The original ShipmentId is stored as the tracking number.
            // InnerGetAvailableForReturnLineItems matches on this string to link a return back to
            // its source shipment, so changing this format breaks the availability count.
            shipment.ShipmentTrackingNumber = orginalShipment.ShipmentId.ToString();
            returnForm.Shipments.Add(shipment);

            return shipment;
        }

        /// <summary>
        /// Creates the exchange order for return form.
        /// </summary>
        /// <param name="returnForm">The return form.</param>
        /// <param name="shipment">The shipment to copy to exchange order.</param>
        /// <returns>Created exchange order</returns>
        /// <exception cref="System.ArgumentNullException">
        /// returnForm
        /// or
        /// shipment
        /// </exception>
        public static PurchaseOrder CreateExchangeOrderForReturnForm(OrderForm returnForm, Shipment shipment)
        {
            if (returnForm == null)
            {
                throw new ArgumentNullException(nameof(returnForm));
            }
            if (shipment == null)
            {
                throw new ArgumentNullException(nameof(shipment));
            }

            // The exchange cart is cloned and its forms cleared, so the stored exchange cart is
            // never changed. Only its customer and header data carry over.
            var exchangeOrder = (Cart)OrderContext.Current.GetCart(Cart.ExchangeName, returnForm.Parent.CustomerId).Clone();
            exchangeOrder.OrderForms.Clear();
            exchangeOrder.MarketId = returnForm.Parent.MarketId;
            exchangeOrder.BillingCurrency = returnForm.Parent.BillingCurrency;

            //Create new form and add the shipment to the exchange form
            var exchangeForm = (OrderForm)OrderContext.Current.OrderFormClassInfo.CreateInstance();
            exchangeForm.Name = Cart.DefaultName;
            // The caller's shipment object is attached directly to the new form, not copied.
            exchangeForm.Shipments.Add(shipment);
            exchangeOrder.OrderForms.Add(exchangeForm);

            // Create new purchase order from the exchange order
            var exchangePurchaseOrder = (PurchaseOrder)OrderContext.Current.PurchaseOrderClassInfo.CreateInstance();
            // The purchase order is built from the cart. Market and currency are set on the cart
            // first so they are carried over by Initialize.
            exchangePurchaseOrder.Initialize(exchangeOrder);
            exchangePurchaseOrder.TrackingNumber = exchangePurchaseOrder.ExchangeOrderNumberMethod(exchangePurchaseOrder);
            exchangePurchaseOrder.Status = OrderStatus.AwaitingExchange.ToString();
            exchangePurchaseOrder.CustomerName = returnForm.Parent.CustomerName;
            exchangePurchaseOrder.CustomerEmail = returnForm.Parent.CustomerEmail;
            exchangePurchaseOrder.ParentOrderGroupId = returnForm.Parent.OrderGroupId;

            // Links the return to the new order. Until this form is saved the link lives only in
            // memory. IsAllowCreateExchangeOrder relies on it to prevent a second exchange.
            returnForm.ExchangeOrderGroupId = exchangePurchaseOrder.OrderGroupId;

            return exchangePurchaseOrder;
        }

        /// <summary>
        /// Gets the exchange order for the return form.
        /// </summary>
        /// <param name="returnForm">The return form.</param>
        /// <returns>Found exchange order group</returns>
        /// <exception cref="System.ArgumentNullException">returnForm</exception>
        public static PurchaseOrder GetExchangeOrderForReturnForm(OrderForm returnForm)
        {
            if (returnForm == null)
            {
                throw new ArgumentNullException(nameof(returnForm));
            }

            PurchaseOrder exchangeOrder = null;

            if (returnForm.ExchangeOrderGroupId.HasValue)
            {
                // Returns null when no exchange order id is set. The lookup result is passed on as
                // it comes, including when the id points to nothing.
                exchangeOrder = OrderContext.Current.Get<PurchaseOrder>(returnForm.ExchangeOrderGroupId.Value);
            }

            return exchangeOrder;
        }

        /// <summary>
        /// Gets return form by id.
        /// </summary>
        /// <param name="purchaseOrder">The purchase order where the return form is created.</param>
        /// <param name="returnId">The return id.</param>
        /// <returns>Found OrderForm with id equals to <paramref name="returnId"/>, otherwise null reference.</returns>
        /// <exception cref="ArgumentNullException">purchaseOrder</exception>
        public static OrderForm GetReturnFormById(PurchaseOrder purchaseOrder, int returnId)
        {
            if (purchaseOrder == null)
            {
                throw new ArgumentNullException(nameof(purchaseOrder));
            }

            // Returns null when no return form on this order has the id.
            return
                purchaseOrder.ReturnOrderForms.ToArray().FirstOrDefault(x => x.OrderFormId == returnId);
        }

        /// <summary>
        /// Gets the return form original shipment.
        /// </summary>
        /// <param name="returnForm">The return form.</param>
        /// <returns>Found shipment</returns>
        /// <exception cref="ArgumentNullException">returnForm</exception>
        public static Shipment GetReturnFormOriginalShipment(OrderForm returnForm)
        {
            if (returnForm == null)
            {
                throw new ArgumentNullException(nameof(returnForm));
            }

            Shipment returnShipment = null;

            // Original shipments are read only from the first order form, matching the link set in
            // AddNewReturnFormToPurchaseOrder.
            var originalOrder = returnForm.Parent.OrderForms[0];
            var originalShipments = originalOrder.Shipments.ToArray();

            // Deferred query. It is evaluated again for every shipment checked below.
            var origLineItemsIdInReturnForm = returnForm.LineItems.ToArray().Select(x => x.OrigLineItemId);
            if (!origLineItemsIdInReturnForm.Any())
            {
                // A return with no lines falls back to the first original shipment. If the order
                // has none, the result is null.
                returnShipment = originalShipments.FirstOrDefault();
            }

            if (returnShipment == null)
            {
                foreach (var shipment in originalShipments)
                {
                    var cloneShipment = Shipment.GetClonedLineItemsForShipment(shipment);
                    // Picks the first shipment holding any of the returned lines. A return that
                    // spans shipments resolves to only one of them.
                    var match = cloneShipment.FirstOrDefault(x => origLineItemsIdInReturnForm.Contains(x.LineItemId));
                    if (match != null)
                    {
                        returnShipment = shipment;
                        break;
                    }
                }
            }

            return returnShipment;
        }

        /// <summary>
        /// Gets available for return line items.
        /// </summary>
        /// <param name="shipment">The shipment.</param>
        /// <returns>Enumeration of available for return lineitems</returns>
        /// <exception cref="ArgumentNullException">shipment</exception>
        public static IEnumerable<LineItem> GetAvailableForReturnLineItems(Shipment shipment)
        {
            return InnerGetAvailableForReturnLineItems(shipment).Select(x => x.Key);
        }

        /// <summary>
        /// Gets the available for return quantity.
        /// </summary>
        /// <param name="shipment">The shipment.</param>
        /// <param name="lineItemId">The line item unique identifier.</param>
        /// <returns>Available for return quantity</returns>
        public static decimal GetAvailableForReturnQuantity(Shipment shipment, int lineItemId)
        {
            decimal returnValue = 0;

            var availableForReturnItems = InnerGetAvailableForReturnLineItems(shipment);
            // Returns 0 both for lines that are fully returned and for ids not in the shipment.
            if (availableForReturnItems.Any(x => x.Key.LineItemId == lineItemId))
            {
                returnValue = availableForReturnItems.First(x => x.Key.LineItemId == lineItemId).Value;
            }

            return returnValue;
        }

        /// <summary>
        /// Inners the get available for return line items with quantity.
        /// </summary>
        /// <param name="shipment">The shipment.</param>
        /// <returns>Line Item along with Quantity</returns>
        /// <exception cref="ArgumentNullException">shipment</exception>
        private static IEnumerable<KeyValuePair<LineItem, decimal>> InnerGetAvailableForReturnLineItems(Shipment shipment)
        {
            if (shipment == null)
            {
                throw new ArgumentNullException(nameof(shipment));
            }

            var result = new List<KeyValuePair<LineItem, decimal>>();

            // Canceled returns are skipped, so cancelling a return makes its quantity available
            // again.
            var returnForms = ((PurchaseOrder)shipment.ParentOrderGroup).ReturnOrderForms.Where(x => ReturnFormStatusManager.GetReturnFormStatus(x) != ReturnFormStatus.Canceled);

            var allLineItems = Shipment.GetClonedLineItemsForShipment(shipment);
            var returnLineItems = returnForms.SelectMany(x => x.LineItems).Where(x => allLineItems.Any(y => y.LineItemId == x.OrigLineItemId));
            foreach (var lineItem in allLineItems)
            {
                // Example: 5 shipped, one return of 2 and another of 1 already saved against this
                // shipment gives 5 - 2 - 1 = 2 available.
                var availableQuantity = Shipment.GetLineItemQuantity(shipment, lineItem.LineItemId);
                var lineItemCopies = returnLineItems.Where(x => x.OrigLineItemId == lineItem.LineItemId);
                foreach (var returnLineItem in lineItemCopies)
                {
                    // Return lines not yet saved have an id of 0 or less and are not subtracted. A
                    // return being built in memory does not lower the count until it is persisted.
                    if (returnLineItem.LineItemId > 0)
                    {
                        // This return is already added to the return form.
                        // Check if return quantity for this return form has been already accounted for.
                        if (returnLineItem.Parent.Shipments.Any(x => x.ShipmentTrackingNumber == shipment.ShipmentId.ToString()))
                        {
                            availableQuantity -= returnLineItem.ReturnQuantity;
                        }
                    }
                }

                // Lines with nothing left to return, or with more returned than shipped, are left
                // out entirely.
                if (availableQuantity > 0)
                {
                    result.Add(new KeyValuePair<LineItem, decimal>(lineItem, availableQuantity));
                }
            }

            return result;
        }

        /// <summary>
        /// Gets the orig line item for return item.
        /// </summary>
        /// <param name="returnLineItem">The return line item.</param>
        /// <returns>Origianl Lineitem</returns>
        public static LineItem GetOrigLineItemForReturnItem(LineItem returnLineItem)
        {
            if (returnLineItem == null)
            {
                throw new ArgumentNullException(nameof(returnLineItem));
            }

            // Searches only the first order form of the parent purchase order. Throws when the
            // line has no original id or its parent is not a PurchaseOrder.
            return
                (returnLineItem.ParentOrderGroup as PurchaseOrder).OrderForms[0].LineItems.FindItem(
                    returnLineItem.OrigLineItemId.Value);
        }

        [Obsolete("This method is no longer used. Will be removed in the next major version.")]
        public static void RecalculateReturnOrderForm(OrderForm returnFrom)
        {
            if (returnFrom == null)
            {
                throw new ArgumentNullException(nameof(returnFrom));
            }

            ExecuteReturnFormWorkflow(ReturnFormRecalculateWorkflowName, returnFrom);
        }

        [Obsolete("This method is no longer used. Will be removed in the next major version.")]
        public static void ExecuteReturnFormWorkflow(string workflowName, OrderForm returnForm)
        {
            var parameters = new Dictionary<string, object>();
            parameters.Add("ReturnOrderForm", returnForm);
            // Runs the named activity flow with the form under the key "ReturnOrderForm". Any
            // exception the flow reports is thrown again here.
            var workflowResults = _executionManager.Service.ExecuteActivityFlow(workflowName, parameters);

            if (workflowResults.Exception != null)
            {
                throw workflowResults.Exception;
            }
        }
    }
}
