/*
 * Works on one order form's shipments and line items: it finds a shipment's address, totals
 * discounts, shipped subtotals and sales tax, and splits or merges shipments. Shipments refer to
 * line items by their position in the form's LineItems collection. The private helpers that move
 * or remove a line therefore keep those indexes and the line quantities in step. SplitShipment
 * moves quantities out of the first shipment into new ones and then refills it. MergeShipments
 * replaces all shipments with a single one holding every line. Both save through AcceptChanges on
 * the form.
 */
using System.Linq;
using Mediachase.Commerce;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Catalog.Managers;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Managers;
using Mediachase.Commerce.Security;
using EPiServer.Business.Commerce.Welvoria.Extensions;
using EPiServer.Business.Commerce.Welvoria.Objects;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace EPiServer.Business.Commerce.Welvoria.Controllers
{
    public class OrderFormController
    {
        /// <summary>
        /// The form every member reads and changes; its parent supplies the order addresses and the
        /// billing currency.
        /// </summary>
        private readonly OrderForm _orderForm;

        public OrderFormController(OrderForm form)
        {
            _orderForm = form;
        }

        /// <summary>
        /// Links a shipment to an order address by comparing the shipment's ShippingAddressId with
        /// each address's Name. The first match in the parent's address list wins, and a null
        /// shipment or no match gives null. UpdateShipment stores such a name on split shipments,
        /// which is what lets this lookup find them.
        /// </summary>
        public OrderAddress GetShippingAddress(Shipment shipment)
        {
            if (shipment == null)
            {
                return null;
            }

            foreach (var address in _orderForm.Parent.OrderAddresses)
            {
                if (address.Name.Equals(shipment.ShippingAddressId))
                {
                    return address;
                }
            }

            return null;
        }

        public Money OrderFormTotalDiscount
        {
            get
            {
                // Sums the line-level and order-level discount amounts of every line item in the
                // billing currency; a line with 2.00 and 0.50 and another with 1.00 and 0 give
                // 3.50.
                var orderTotalDiscount = new Money(0, _orderForm.Parent.BillingCurrency);
                if (_orderForm != null)
                {
                    foreach (var li in _orderForm.LineItems)
                    {
                        orderTotalDiscount += new Money(li.LineItemDiscountAmount + li.OrderLevelDiscountAmount, _orderForm.Parent.BillingCurrency);
                    }
                }

                return orderTotalDiscount;
            }
        }

        /// <summary>
        /// Adds up only sales tax for the shipment's line items, using the first variation's tax
        /// category and the shipping address, rounded to the currency as the order's totals round a
        /// shipment's tax. A line with no variation is skipped, while a missing address or catalog
        /// entry returns the total gathered so far.
        /// </summary>
        public Money CalculateTaxes(Shipment shipment)
        {
            var lineItems = Shipment.GetShipmentLineItems(shipment);

            var currency = new Currency(shipment.Parent.Parent.BillingCurrency);
            var taxTotal = new Money(0, currency);

            foreach (var li in lineItems)
            {
                // The address depends only on the shipment, yet it is looked up again for each
                // line; with no lines the loop never runs and zero is returned.
                var address = GetShippingAddress(shipment);
                if (address == null)
                {
                    return taxTotal;
                }

                var dto = CatalogContext.Current.GetCatalogEntryDto(li.CatalogEntryId,
                    new CatalogEntryResponseGroup(CatalogEntryResponseGroup.ResponseGroup.Variations));


                if (dto.CatalogEntry.Count <= 0)
                {
                    return taxTotal.Round();
                }

                var variation = dto.CatalogEntry[0].GetVariationRows();
                if (variation.Length <= 0)
                {
                    continue;
                }

                string category = CatalogTaxManager.GetTaxCategoryNameById(variation[0].TaxCategoryId);

                // Tax rows are looked up by the variation's tax category, the current thread
                // culture's name and the shipping address fields; of these rows only sales tax is
                // added below.
                var taxes = OrderContext.Current.GetTaxes(Guid.Empty, category, System.Threading.Thread.CurrentThread.CurrentCulture.Name,
                             address.CountryCode, address.State, address.PostalCode, address.RegionCode, string.Empty,
                             address.City);

                foreach (var tax in taxes)
                {
                    if (tax.TaxType != TaxType.SalesTax)
                    {
                        continue;
                    }

                    // Tax is the price of the part of the line this shipment ships times the rate as
                    // a fraction; 20.00 shipped here at 8.5 percent adds 1.70.
                    taxTotal += new Money((GetShippedPrice(shipment, li) * ((decimal)tax.Percentage / 100)), currency);
                }
            }

            return taxTotal.Round();
        }

        public virtual Money GetShipmentSubtotal(Shipment shipment)
        {
            // Adds only the shipped part of each line, so two shipments sharing a line split its
            // extended price rather than each counting it whole.
            var currency = new Currency(shipment.Parent.Parent.BillingCurrency);
            var subTotal = new Money(0, currency);
            if (shipment == null)
            {
                return subTotal;
            }

            foreach (var item in Shipment.GetShipmentLineItems(shipment))
            {
                subTotal += new Money(GetShippedPrice(shipment, item), currency);
            }
            return subTotal;
        }

        /// <summary>
        /// The line's extended price for the quantity held in this shipment, rounded from the
        /// quantity the form's shipments up to this one hold, so the parts of a line split across
        /// shipments add up to the line, as the order's totals count them.
        /// </summary>
        internal static decimal GetShippedPrice(Shipment shipment, LineItem item)
        {
            return EPiServer.Commerce.Order.Internal.DefaultShippingCalculator.GetShippedPart(shipment, item, item.ExtendedPrice,
                new Currency(shipment.Parent.Parent.BillingCurrency));
        }

        /// <summary>
        /// Gives each package after the first a new shipment, then fills the existing first
        /// shipment from the first package. Every package moves quantities out of Shipments[0], so
        /// the form must already hold one shipment containing the lines. A null or empty collection
        /// changes nothing, and otherwise the result is saved with AcceptChanges.
        /// </summary>
        public virtual void SplitShipment(ICollection<ShippingPackage> shippingPackages)
        {
            if (shippingPackages == null || shippingPackages.Count == 0)
            {
                return;
            }

            var packages = shippingPackages.ToList();
            for (int i = 1; i < packages.Count; i++)
            {
                ShippingPackage package = packages[i];
                UpdateShipment(_orderForm.Shipments.AddNew(), package);
            }

            // The first package is applied last, after the other packages have taken their
            // quantities out of this shipment.
            UpdateShipment(_orderForm.Shipments[0], packages[0]);

            _orderForm.AcceptChanges();
        }

        private void UpdateShipment(Shipment shipment, ShippingPackage shippingPackage)
        {
            // The CreatorId and Created fields record the current user and the UTC time on each
            // shipment updated here.
            shipment["CreatorId"] = SecurityContext.Current.CurrentUserId.ToString();
            shipment["Created"] = DateTime.UtcNow;
            shipment.ShippingMethodId = shippingPackage.ShippingMethodId;
            // The display name comes from the first shipping method row returned for the package's
            // method id.
            shipment.ShippingMethodName = ShippingManager.GetShippingMethod(shippingPackage.ShippingMethodId).ShippingMethod[0].DisplayName;
            shipment.ShippingAddressId = shippingPackage.AddressId.GetShippingAddressName();

            foreach (ShippingItem item in shippingPackage.ShippingItems)
            {
                // Items whose product has no line in the form are skipped. For each match the
                // shipment's warehouse is set from that line, so with several items the last
                // matched line's warehouse remains.
                LineItem lineItem = _orderForm.LineItems.FindItemByCatalogEntryId(item.ProductId);

                if (lineItem != null)
                {
                    shipment.WarehouseCode = lineItem.WarehouseCode;
                    MoveLineItemToShipment(lineItem.LineItemId, _orderForm.Shipments[0], shipment, item.Quantity);
                }
            }
        }

        /// <summary>
        /// Adds the quantity to the destination before removing it from the source, so the removal
        /// step still finds the line in a shipment and only lowers its quantity instead of deleting
        /// it from the order.
        /// </summary>
        private void MoveLineItemToShipment(int lineItemId, Shipment source, Shipment destination, decimal quantity)
        {
            LineItem lineItem = _orderForm.LineItems.FindItem(lineItemId);

            if (lineItem != null)
            {
                AddLineItemToShipment(lineItemId, destination, quantity);
                RemoveLineItemFromShipment(lineItemId, source, quantity);

                // The removal step lowers the line's quantity by the moved amount when the line
                // stays in a shipment. Adding it back here leaves the line total unchanged: a line
                // of 5 stays 5 when 2 move. OldQuantity is set to match.
                lineItem.Quantity += quantity;
                lineItem.OldQuantity = lineItem.Quantity;
            }
        }

        private void RemoveLineItemFromShipment(int lineItemId, Shipment shipment, decimal quantity)
        {
            // Snapshot of all shipments, used after the index removal to see whether any shipment,
            // including a destination just added to, still lists the line.
            Shipment[] shipments = _orderForm.Shipments.ToArray();

            LineItem lineItemToRemove = _orderForm.LineItems.FindItem(lineItemId);

            if (lineItemToRemove != null)
            {
                int lineItemIndex = _orderForm.LineItems.IndexOf(lineItemToRemove);

                // Shipments list lines by their position in the form's LineItems, written with the
                // invariant culture, so the index string must be formatted the same way to match.
                if (shipment.LineItemIndexes.Contains(lineItemIndex.ToString(CultureInfo.InvariantCulture)))
                {
                    shipment.RemoveLineItemIndex(lineItemIndex, quantity);
                }

                // While the line is still in this or another shipment only its quantity drops;
                // once no shipment holds it, the line is removed from the order altogether.
                if (Shipment.GetShipmentLineItems(shipment).Where(y => y.LineItemId == lineItemToRemove.LineItemId).FirstOrDefault() != null ||
                    shipments.Any(x => Shipment.GetShipmentLineItems(x).Where(y => y.LineItemId == lineItemToRemove.LineItemId).FirstOrDefault() != null))
                {
                    lineItemToRemove.Quantity -= quantity;
                    return;
                }

                RemoveLineItemFromOrder(lineItemToRemove.LineItemId);
            }
        }

        private void RemoveLineItemFromOrder(int lineItemId)
        {
            LineItem lineItem = _orderForm.LineItems.FindItem(lineItemId);
            if (lineItem == null)
            {
                return;
            }

            // Every index after the removed line will point one slot too far once the line is
            // gone, so those indexes are collected for shifting; removing index 1 of four lines
            // turns 2 and 3 into 1 and 2.
            int lineItemIndex = _orderForm.LineItems.IndexOf(lineItem);

            var lineItemIndexes = new List<int>();
            for (int i = lineItemIndex + 1; i < _orderForm.LineItems.Count; i++)
                lineItemIndexes.Add(i);

            foreach (Shipment shipment in _orderForm.Shipments)
            {
                if (shipment.LineItemIndexes.Contains(lineItemIndex.ToString(CultureInfo.InvariantCulture)))
                {
                    RemoveLineItemFromShipment(lineItem.LineItemId, shipment, -1);
                }

                // Indexes are shifted in ascending order, so each lower slot has already been
                // emptied when it is reused.
                foreach (int currentIndex in lineItemIndexes)
                {
                    if (shipment.LineItemIndexes.Contains(currentIndex.ToString(CultureInfo.InvariantCulture)))
                    {
                        shipment.RemoveLineItemIndex(currentIndex);
                        shipment.AddLineItemIndex(currentIndex - 1);
                    }
                }
            }
            // The line is deleted only after every shipment's indexes have been adjusted.
            lineItem.Delete();
        }

        private void AddLineItemToShipment(int lineItemId, Shipment shipment, decimal quantity)
        {
            LineItemCollection lineItems = _orderForm.LineItems;
            LineItem lineItem = lineItems.FindItem(lineItemId);
            int lineItemIndex = _orderForm.LineItems.IndexOf(lineItem);

            // Nothing is added when the shipment is null or the line is not in the form's
            // collection.
            if (shipment != null && lineItemIndex != -1)
            {
                shipment.AddLineItemIndex(lineItemIndex, quantity);
            }
        }

        public virtual void MergeShipments()
        {
            // The merged shipment keeps the first shipment's address id, or this literal name when
            // the form has no shipment.
            string shippingAddressId = "Shipping Address";
            if (_orderForm.Shipments.Count > 0)
            {
                shippingAddressId = _orderForm.Shipments[0].ShippingAddressId;
            }

            // Delete would only mark the shipments, which stay in the collection at index 0; taken
            // out of it, they are deleted when the form is saved and a new shipment holds the items.
            foreach (Shipment m in _orderForm.Shipments.ToArray())
                _orderForm.Shipments.Remove(m);

            if (_orderForm.Shipments.Count == 0)
            {
                _orderForm.Shipments.AddNew();
            }

            var shipment = _orderForm.Shipments[0];
            shipment.ShippingAddressId = shippingAddressId;
            // Each line index is added once, and its shipment quantity is set to the whole line
            // quantity, so the single shipment carries every line in full.
            foreach (LineItem item in _orderForm.LineItems)
            {
                if (!shipment.LineItemIndexes.Contains(_orderForm.LineItems.IndexOf(item).ToString(CultureInfo.InvariantCulture)))
                {
                    shipment.AddLineItemIndex(_orderForm.LineItems.IndexOf(item));
                }
                shipment.SetLineItemQuantity(_orderForm.LineItems.IndexOf(item), item.Quantity);
            }

            _orderForm.AcceptChanges();

        }
    }
}
