using EPiServer.Framework;
using EPiServer.ServiceLocation;
using Mediachase.Commerce;
using System;
using System.Linq;

namespace EPiServer.Commerce.Order
{
    /// <summary>
    /// Extensions methods for the order groups.
    /// </summary>
    public static class IOrderGroupExtensions
    {
        private const string _invalidForm = "Order form does not belong to order group.";
        private const string _invalidShipment = "Shipment does not belong to order group.";

        /// <summary>
        /// Resolved from the service locator on first use, not at type load, so the container must
        /// be configured before any overload without a calculator parameter runs; the instance is
        /// then cached for the process.
        /// </summary>
        private static readonly Lazy<IOrderGroupCalculator> _orderGroupCalculator =
            new Lazy<IOrderGroupCalculator>(() => ServiceLocator.Current.GetInstance<IOrderGroupCalculator>());

        /// <summary>
        /// Resolved lazily on first use and then reused, so overloads that take no factory always
        /// use whichever factory the service locator returned first.
        /// </summary>
        private static readonly Lazy<IOrderFactory> _orderFactory =
            new Lazy<IOrderFactory>(() => ServiceLocator.Current.GetInstance<IOrderFactory>());

        /// <summary>
        /// Gets the subtotal for the order.
        /// </summary>
        /// <param name="orderGroup">The order group.</param>
        /// <returns>Subtotal for the order.</returns>
        public static Money GetSubTotal(this IOrderGroup orderGroup)
        {
            return orderGroup.GetSubTotal(_orderGroupCalculator.Value);
        }

        /// <summary>
        /// Gets the subtotal for the order using a specific order group calculator.
        /// </summary>
        /// <param name="orderGroup">The order group.</param>
        /// <param name="orderGroupCalculator">The order group calculator.</param>
        /// <returns>Subtotal for the order.</returns>
        public static Money GetSubTotal(this IOrderGroup orderGroup, IOrderGroupCalculator orderGroupCalculator)
        {
            return orderGroupCalculator.GetSubTotal(orderGroup);
        }

        /// <summary>
        /// Gets the total for the order.
        /// </summary>
        /// <param name="orderGroup">The order group.</param>
        /// <returns>Total for the order.</returns>
        public static Money GetTotal(this IOrderGroup orderGroup)
        {
            return orderGroup.GetTotal(_orderGroupCalculator.Value);
        }

        /// <summary>
        /// Gets the total for the order using a specific order group calculator.
        /// </summary>
        /// <param name="orderGroup">The order group.</param>
        /// <param name="orderGroupCalculator">The order group calculator.</param>
        /// <returns>Total for the order.</returns>
        public static Money GetTotal(this IOrderGroup orderGroup, IOrderGroupCalculator orderGroupCalculator)
        {
            return orderGroupCalculator.GetTotal(orderGroup);
        }

        /// <summary>
        /// Gets the handling total for the order.
        /// </summary>
        /// <param name="orderGroup">The order group.</param>
        /// <returns>Handling total for the order.</returns>
        public static Money GetHandlingTotal(this IOrderGroup orderGroup)
        {
            return orderGroup.GetHandlingTotal(_orderGroupCalculator.Value);
        }

        /// <summary>
        /// Gets the handling total for the order using a specific order group calculator.
        /// </summary>
        /// <param name="orderGroup">The order group.</param>
        /// <param name="orderGroupCalculator">The order group calculator.</param>
        /// <returns>Handling total for the order.</returns>
        public static Money GetHandlingTotal(this IOrderGroup orderGroup, IOrderGroupCalculator orderGroupCalculator)
        {
            return orderGroupCalculator.GetHandlingTotal(orderGroup);
        }

        /// <summary>
        /// Gets the order-level discount total of the order group in its own currency.
        /// </summary>
        public static Money GetOrderDiscountTotal(this IOrderGroup orderGroup)
        {
            return orderGroup.GetOrderDiscountTotal(orderGroup.Currency);
        }

        /// <summary>
        /// Gets the order discount total for the order.
        /// </summary>
        /// <param name="orderGroup">The order group.</param>
        /// <param name="currency">The currency.</param>
        /// <returns>Order discount total for the order.</returns>
        public static Money GetOrderDiscountTotal(this IOrderGroup orderGroup, Currency currency)
        {
            return orderGroup.GetOrderDiscountTotal(currency, _orderGroupCalculator.Value);
        }

        /// <summary>
        /// Gets the order discount total for the order using a specific order group calculator.
        /// </summary>
        /// <param name="orderGroup">The order group.</param>
        /// <param name="currency">The currency.</param>
        /// <param name="orderGroupCalculator">The order group calculator.</param>
        /// <returns>Order discount total for the order.</returns>
        public static Money GetOrderDiscountTotal(this IOrderGroup orderGroup, Currency currency, IOrderGroupCalculator orderGroupCalculator)
        {
            return orderGroupCalculator.GetOrderDiscountTotal(orderGroup);
        }

        /// <summary>
        /// Adds the line item to the first form and the first shipment in the order group.
        /// </summary>
        /// <param name="orderGroup">The order group.</param>
        /// <param name="lineItem">The line item.</param>
        /// <param name="orderFactory">The order factory.</param>
        /// <exception cref="ArgumentNullException">lineItem is null.</exception>
        public static void AddLineItem(this IOrderGroup orderGroup, ILineItem lineItem, IOrderFactory orderFactory)
        {
            // Checked before any form or shipment is created, so a null line item leaves the order
            // group unchanged.
            Validator.ThrowIfNull(nameof(lineItem), lineItem);

            // Only the first form is considered; later forms are never searched for a shipment.
            IOrderForm orderForm = orderGroup.Forms.FirstOrDefault();

            // An empty order group gets a new form named after the group, so a line item can be
            // added before any form exists.
            if (orderForm == null)
            {
                orderForm = orderFactory.CreateOrderForm();
                orderForm.Name = orderGroup.Name;
                orderGroup.Forms.Add(orderForm);
            }

            // The line item always goes to the first shipment of the first form, even when other
            // shipments exist.
            IShipment shipment = orderForm.Shipments.FirstOrDefault();

            // A form without shipments gets a new one here, so adding to an empty group creates
            // both a form and a shipment.
            if (shipment == null)
            {
                shipment = orderFactory.CreateShipment();
                orderForm.Shipments.Add(shipment);
            }

            shipment.LineItems.Add(lineItem);
        }

        /// <summary>
        /// Adds the line item to the first form and the first shipment in the order group.
        /// </summary>
        /// <param name="orderGroup">The order group.</param>
        /// <param name="lineItem">The line item.</param>
        /// <exception cref="ArgumentNullException">lineItem is null.</exception>
        public static void AddLineItem(this IOrderGroup orderGroup, ILineItem lineItem)
        {
            orderGroup.AddLineItem(lineItem, _orderFactory.Value);
        }

        /// <summary>
        /// Adds the line item to the form and the first shipment in the form.
        /// </summary>
        /// <param name="orderGroup">The order group.</param>
        /// <param name="orderForm">The order form.</param>
        /// <param name="lineItem">The line item.</param>
        /// <param name="orderFactory">The order factory.</param>
        /// <exception cref="ArgumentNullException">orderForm is null. Or lineItem is null.</exception>
        /// <exception cref="InvalidOperationException">The specified form does not belong to the order group.</exception>
        public static void AddLineItem(this IOrderGroup orderGroup, IOrderForm orderForm, ILineItem lineItem, IOrderFactory orderFactory)
        {
            Validator.ThrowIfNull(nameof(lineItem), lineItem);
            Validator.ThrowIfNull(nameof(orderForm), orderForm);
            // The form must already be in the group's Forms; an outside form throws instead of
            // being attached, so nothing is added to a form the group would not hold.
            orderGroup.EnsureOrderForm(orderForm);

            // Only the first shipment of the given form is used, and one is created when the form
            // has none.
            IShipment shipment = orderForm.Shipments.FirstOrDefault();

            if (shipment == null)
            {
                shipment = orderFactory.CreateShipment();
                orderForm.Shipments.Add(shipment);
            }

            shipment.LineItems.Add(lineItem);
        }

        /// <summary>
        /// Adds the line item to the form and the first shipment in the form.
        /// </summary>
        /// <param name="orderGroup">The order group.</param>
        /// <param name="orderForm">The order form.</param>
        /// <param name="lineItem">The line item.</param>
        /// <exception cref="ArgumentNullException">orderForm is null. Or lineItem is null.</exception>
        /// <exception cref="InvalidOperationException">The specified form does not belong to the order group.</exception>
        public static void AddLineItem(this IOrderGroup orderGroup, IOrderForm orderForm, ILineItem lineItem)
        {
            orderGroup.AddLineItem(orderForm, lineItem, _orderFactory.Value);
        }

        /// <summary>
        /// Adds the line item to the shipment.
        /// </summary>
        /// <param name="orderGroup">The order group.</param>
        /// <param name="shipment">The shipment.</param>
        /// <param name="lineItem">The line item.</param>
        /// <exception cref="ArgumentNullException">shipment is null. Or lineItem is null.</exception>
        /// <exception cref="InvalidOperationException">The specified shipment does not belong to the order group.</exception>
        public static void AddLineItem(this IOrderGroup orderGroup, IShipment shipment, ILineItem lineItem)
        {
            Validator.ThrowIfNull(nameof(lineItem), lineItem);
            Validator.ThrowIfNull(nameof(shipment), shipment);

            // Membership is checked across the shipments of every form, so the shipment may sit in
            // any form, not just the first; a shipment not attached to this group throws before
            // the line item is added.
            if (!orderGroup.Forms.SelectMany(form => form.Shipments).Contains(shipment))
            {
                throw new InvalidOperationException(_invalidShipment);
            }

            shipment.LineItems.Add(lineItem);
        }

        /// <summary>
        /// Adds the shipment to the first form.
        /// </summary>
        /// <param name="orderGroup">The order group.</param>
        /// <param name="shipment">The shipment.</param>
        /// <param name="orderFactory">The order factory.</param>
        /// <exception cref="ArgumentNullException">shipment is null.</exception>
        public static void AddShipment(this IOrderGroup orderGroup, IShipment shipment, IOrderFactory orderFactory)
        {
            // Checked before the form is created, so a null shipment leaves an empty group without
            // a new form.
            Validator.ThrowIfNull(nameof(shipment), shipment);

            // New shipments always go to the first form; one named after the group is created when
            // the group has no forms.
            IOrderForm orderForm = orderGroup.Forms.FirstOrDefault();

            if (orderForm == null)
            {
                orderForm = orderFactory.CreateOrderForm();
                orderForm.Name = orderGroup.Name;
                orderGroup.Forms.Add(orderForm);
            }

            orderForm.Shipments.Add(shipment);
        }

        /// <summary>
        /// Adds the shipment to the first form.
        /// </summary>
        /// <param name="orderGroup">The order group.</param>
        /// <param name="shipment">The shipment.</param>
        /// <exception cref="ArgumentNullException">shipment is null.</exception>
        public static void AddShipment(this IOrderGroup orderGroup, IShipment shipment)
        {
            orderGroup.AddShipment(shipment, _orderFactory.Value);
        }

        /// <summary>
        /// Adds the shipment to the form.
        /// </summary>
        /// <param name="orderGroup">The order group.</param>
        /// <param name="orderForm">The order form.</param>
        /// <param name="shipment">The shipment.</param>
        /// <exception cref="ArgumentNullException">orderForm is null. Or shipment is null.</exception>
        /// <exception cref="InvalidOperationException">The specified form does not belong to the order group.</exception>
        public static void AddShipment(this IOrderGroup orderGroup, IOrderForm orderForm, IShipment shipment)
        {
            Validator.ThrowIfNull(nameof(shipment), shipment);
            Validator.ThrowIfNull(nameof(orderForm), orderForm);
            // Throws when the form is not in the group, so the shipment is never added to a
            // detached form.
            orderGroup.EnsureOrderForm(orderForm);

            orderForm.Shipments.Add(shipment);
        }

        /// <summary>
        /// Adds the payment to the first form.
        /// </summary>
        /// <param name="orderGroup">The order group.</param>
        /// <param name="payment">The payment.</param>
        /// <param name="orderFactory">The order factory.</param>
        public static void AddPayment(this IOrderGroup orderGroup, IPayment payment, IOrderFactory orderFactory)
        {
            // Checked first so a null payment does not leave a freshly created form behind.
            Validator.ThrowIfNull(nameof(payment), payment);

            // Payments always go to the first form, which is created and named after the group
            // when none exists.
            IOrderForm orderForm = orderGroup.Forms.FirstOrDefault();

            if (orderForm == null)
            {
                orderForm = orderFactory.CreateOrderForm();
                orderForm.Name = orderGroup.Name;
                orderGroup.Forms.Add(orderForm);
            }

            orderForm.Payments.Add(payment);
        }

        /// <summary>
        /// Adds the payment to the first form.
        /// </summary>
        /// <param name="orderGroup">The order group.</param>
        /// <param name="payment">The payment.</param>
        public static void AddPayment(this IOrderGroup orderGroup, IPayment payment)
        {
            orderGroup.AddPayment(payment, _orderFactory.Value);
        }

        /// <summary>
        /// Adds the payment to the form.
        /// </summary>
        /// <param name="orderGroup">The order group.</param>
        /// <param name="orderForm">The order form.</param>
        /// <param name="payment">The payment.</param>
        /// <exception cref="ArgumentNullException">orderForm is null. Or payment is null.</exception>
        /// <exception cref="InvalidOperationException">The specified form does not belong to the order group.</exception>
        public static void AddPayment(this IOrderGroup orderGroup, IOrderForm orderForm, IPayment payment)
        {
            Validator.ThrowIfNull(nameof(payment), payment);
            Validator.ThrowIfNull(nameof(orderForm), orderForm);
            // The form must already belong to the group; otherwise this throws before the payment
            // is added.
            orderGroup.EnsureOrderForm(orderForm);

            orderForm.Payments.Add(payment);
        }

        /// <summary>
        /// Gets the first form from the order group.
        /// </summary>
        /// <param name="orderGroup">The order group.</param>
        /// <returns>The first form from the order group. If there is no forms in order group null is returned.</returns>
        /// <remarks>
        /// This is a shortcut method for simple orders with single form.
        /// </remarks>
        public static IOrderForm GetFirstForm(this IOrderGroup orderGroup)
        {
            return orderGroup.Forms.FirstOrDefault();
        }

        /// <summary>
        /// Gets the first shipment from first form.
        /// </summary>
        /// <param name="orderGroup">The order group.</param>
        /// <returns>The first shipment from first form. If there is no shipments in the first form or the order group has no forms null is returned.</returns>
        /// <remarks>
        /// This is a shortcut method for simple orders with single form and shipment.
        /// </remarks>
        public static IShipment GetFirstShipment(this IOrderGroup orderGroup)
        {
            // Returns null instead of throwing when the group has no forms; callers must handle
            // null in both cases.
            IOrderForm orderForm = orderGroup.Forms.FirstOrDefault();

            if (orderForm == null)
            {
                return null;
            }

            return orderForm.Shipments.FirstOrDefault();
        }

        /// <summary>
        /// Membership uses Contains on Forms, so the check follows that collection's equality,
        /// which is reference identity unless the form type overrides it.
        /// </summary>
        private static void EnsureOrderForm(this IOrderGroup orderGroup, IOrderForm orderForm)
        {
            if (!orderGroup.Forms.Contains(orderForm))
            {
                throw new InvalidOperationException(_invalidForm);
            }
        }

        /// <summary>
        /// Gets the id of the site the order was placed on: the order's SiteId property where its type has one, else
        /// its "SiteId" property value; null when it has neither.
        /// </summary>
        public static string GetSiteId(this IOrderGroup orderGroup)
        {
            var property = orderGroup.GetType().GetProperty("SiteId", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);
            return property != null ? property.GetValue(orderGroup)?.ToString() : orderGroup.Properties?["SiteId"]?.ToString();
        }

        /// <summary>
        /// Validates every line item of the order group in its market and removes those the validator refuses.
        /// </summary>
        public static void ValidateOrRemoveLineItems(this IOrderGroup orderGroup, Action<ILineItem, ValidationIssue> onValidationError, ILineItemValidator lineItemValidator)
        {
            foreach (var shipment in orderGroup.Forms.SelectMany(f => f.Shipments))
            {
                foreach (var lineItem in shipment.LineItems.Where(l => !lineItemValidator.Validate(l, orderGroup.MarketId, onValidationError)).ToList())
                {
                    shipment.LineItems.Remove(lineItem);
                }
            }
        }

        /// <summary>
        /// Fits the line items of every shipment to its warehouse's stock, removing those out of stock.
        /// </summary>
        public static void UpdateInventoryOrRemoveLineItems(this IOrderGroup orderGroup, Action<ILineItem, ValidationIssue> onValidationError, IInventoryProcessor inventoryProcessor)
        {
            foreach (var shipment in orderGroup.Forms.SelectMany(f => f.Shipments).ToList())
            {
                inventoryProcessor.UpdateInventoryOrRemoveLineItem(shipment, onValidationError);
            }
        }

        /// <summary>
        /// Applies the order group's promotions through the promotion engine.
        /// </summary>
        public static void ApplyDiscounts(this IOrderGroup orderGroup, EPiServer.Commerce.Marketing.IPromotionEngine promotionEngine, EPiServer.Commerce.Marketing.PromotionEngineSettings settings)
        {
            promotionEngine.Run(orderGroup, settings);
        }

        /// <summary>
        /// Gets the line items of every form of the order group.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<ILineItem> GetAllLineItems(this IOrderGroup orderGroup)
        {
            return orderGroup.Forms.SelectMany(f => f.GetAllLineItems());
        }

        /// <summary>
        /// Creates a note for the order group through the order group factory; it is not added to the group.
        /// </summary>
        public static IOrderNote CreateOrderNote(this IOrderGroup orderGroup)
        {
            return ServiceLocator.Current.GetInstance<IOrderGroupFactory>().CreateOrderNote(orderGroup);
        }

        /// <summary>
        /// Creates a line item of the code for the order group; it is not added to the group.
        /// </summary>
        public static ILineItem CreateLineItem(this IOrderGroup orderGroup, string code)
        {
            return ServiceLocator.Current.GetInstance<IOrderGroupFactory>().CreateLineItem(code, orderGroup);
        }

        /// <summary>
        /// Creates a shipment for the order group; it is not added to the group.
        /// </summary>
        public static IShipment CreateShipment(this IOrderGroup orderGroup)
        {
            return ServiceLocator.Current.GetInstance<IOrderGroupFactory>().CreateShipment(orderGroup);
        }

        /// <summary>
        /// Sets the quantity of the line item in the shipment. The line item's own quantity changes by as much as its
        /// quantity in the shipment (as PurchaseOrderManager.UpdateShipmentLineItemQuantity does); a line item of a
        /// shipment that keeps no quantities of its own takes the quantity. The line item keeps the quantity it had
        /// before its first change as its old quantity, which the back office's change note is measured from.
        /// </summary>
        public static void UpdateLineItemQuantity(this IOrderGroup orderGroup, IShipment shipment, ILineItem lineItem, decimal quantity)
        {
            var metaShipment = shipment as Mediachase.Commerce.Orders.Shipment;
            var metaLineItem = lineItem as Mediachase.Commerce.Orders.LineItem;
            if (metaLineItem != null && metaLineItem.OldQuantity == decimal.Zero)
            {
                metaLineItem.OldQuantity = lineItem.Quantity;
            }

            if (metaShipment == null || metaLineItem == null || metaShipment.Parent == null)
            {
                lineItem.Quantity = quantity;
                return;
            }

            decimal quantityInShipment = Mediachase.Commerce.Orders.Shipment.GetLineItemQuantity(metaShipment, lineItem.LineItemId);
            metaShipment.SetLineItemQuantity(metaShipment.Parent.LineItems.IndexOf(metaLineItem), quantity);
            lineItem.Quantity += quantity - quantityInShipment;
        }

        /// <summary>
        /// Sets the placed price of every line item to its lowest price now in the order group's market and currency
        /// at its quantity, for all customers and the customer's price group; reports a changed price, and removes,
        /// reporting it, a line item that has no such price.
        /// </summary>
        public static void UpdatePlacedPriceOrRemoveLineItems(this IOrderGroup orderGroup, Action<ILineItem, ValidationIssue> onValidationError)
        {
            var customerPricing = new System.Collections.Generic.List<Mediachase.Commerce.Pricing.CustomerPricing> { Mediachase.Commerce.Pricing.CustomerPricing.AllCustomers };
            var contact = Mediachase.Commerce.Customers.CustomerContext.Current.GetContactById(orderGroup.CustomerId);
            if (contact != null && !string.IsNullOrEmpty(contact.EffectiveCustomerGroup))
            {
                customerPricing.Add(new Mediachase.Commerce.Pricing.CustomerPricing(Mediachase.Commerce.Pricing.CustomerPricing.PriceType.PriceGroup, contact.EffectiveCustomerGroup));
            }

            var priceService = ServiceLocator.Current.GetInstance<Mediachase.Commerce.Pricing.IPriceService>();
            foreach (var shipment in orderGroup.Forms.SelectMany(f => f.Shipments))
            {
                foreach (var lineItem in shipment.LineItems.ToList())
                {
                    var filter = new Mediachase.Commerce.Pricing.PriceFilter
                    {
                        Quantity = lineItem.Quantity,
                        Currencies = new[] { orderGroup.Currency },
                        CustomerPricing = customerPricing
                    };
                    var price = priceService.GetPrices(orderGroup.MarketId, DateTime.UtcNow, new Mediachase.Commerce.Catalog.CatalogKey(lineItem.Code), filter)
                        .OrderBy(p => p.UnitPrice.Amount)
                        .FirstOrDefault();
                    if (price == null)
                    {
                        shipment.LineItems.Remove(lineItem);
                        onValidationError(lineItem, ValidationIssue.RemovedDueToInvalidPrice);
                    }
                    else if (price.UnitPrice.Amount != lineItem.PlacedPrice)
                    {
                        lineItem.PlacedPrice = price.UnitPrice.Amount;
                        onValidationError(lineItem, ValidationIssue.PlacedPricedChanged);
                    }
                }
            }
        }

        /// <summary>
        /// Creates an order form for the order group through the order group factory; it is not added to the group.
        /// </summary>
        public static IOrderForm CreateOrderForm(this IOrderGroup orderGroup)
        {
            return ServiceLocator.Current.GetInstance<IOrderGroupFactory>().CreateOrderForm(orderGroup);
        }
    }
}
