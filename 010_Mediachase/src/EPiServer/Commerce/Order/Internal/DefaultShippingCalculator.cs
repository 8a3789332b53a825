using System;
using System.Collections.Generic;
using System.Linq;
using EPiServer.ServiceLocation;
using Mediachase.Commerce;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Managers;
using Mediachase.Commerce.Shared;

namespace EPiServer.Commerce.Order.Internal
{
    /// <summary>
    /// Works out the amounts of one shipment: its items from the line item calculator, its shipping
    /// cost from its shipping method's gateway, kept on the shipment, less the shipment discount, and the
    /// taxes. Shipping tax is worked out per line item on that item's share (by extended price) of the
    /// discounted shipping cost.
    /// Returned amounts come from the return line item calculator, for the items being returned.
    /// </summary>
    [ServiceConfiguration(typeof(IShippingCalculator), Lifecycle = ServiceInstanceScope.Singleton)]
    public class DefaultShippingCalculator : IShippingCalculator
    {
        private readonly ILineItemCalculator _lineItemCalculator;
        private readonly IReturnLineItemCalculator _returnLineItemCalculator;
        private readonly ITaxCalculator _taxCalculator;

        public DefaultShippingCalculator(ILineItemCalculator lineItemCalculator, IReturnLineItemCalculator returnLineItemCalculator, ITaxCalculator taxCalculator)
        {
            _lineItemCalculator = lineItemCalculator;
            _returnLineItemCalculator = returnLineItemCalculator;
            _taxCalculator = taxCalculator;
        }

        /// <summary>
        /// Gets the shipping cost the shipment keeps (<see cref="IShipmentCalculatedAmount.ShippingCost"/>) while it is
        /// up to date; otherwise the rate of the shipment's shipping method in the market from its gateway (the shipping
        /// option's class), which the shipment then keeps. A shipment with no method, or whose method gives no rate,
        /// keeps its cost; a shipment that keeps no calculated amounts costs nothing.
        /// </summary>
        public virtual Money GetShippingCost(IShipment shipment, IMarket market, Currency currency)
        {
            var calculatedAmount = shipment as IShipmentCalculatedAmount;
            if (calculatedAmount != null && !calculatedAmount.IsShippingCostUpToDate && shipment.ShippingMethodId != Guid.Empty)
            {
                var method = ShippingManager.GetShippingMethod(shipment.ShippingMethodId).ShippingMethod.FirstOrDefault();
                string message = null;
                var rate = method == null ? null : ((IShippingPlugin)Activator.CreateInstance(Type.GetType(method.ShippingOptionRow.ClassName, true)))
                    .GetRate(market, shipment.ShippingMethodId, shipment, ref message);
                if (rate != null)
                {
                    calculatedAmount.ShippingCost = (rate.Money.Currency == currency ? rate.Money : CurrencyFormatter.ConvertCurrency(rate.Money, currency)).Amount;
                    calculatedAmount.IsShippingCostUpToDate = true;
                }
            }
            return new Money(currency.Round(calculatedAmount?.ShippingCost ?? decimal.Zero), currency);
        }

        public virtual Money GetDiscountedShippingAmount(IShipment shipment, IMarket market, Currency currency)
        {
            return GetShippingCost(shipment, market, currency) - new Money(currency.Round(shipment.GetShipmentDiscount()), currency);
        }

        public virtual Money GetShippingItemsTotal(IShipment shipment, Currency currency)
        {
            return Sum(shipment.LineItems.Select(lineItem => GetShippedExtendedPrice(shipment, lineItem, currency)), currency);
        }

        /// <summary>
        /// Gets the extended price of the part of a line item that the shipment ships: a line item that other shipments
        /// of its form ship too (as the storefront's delivery to several addresses splits a line) counts by the quantity
        /// this shipment ships of it (<see cref="GetShippedPart"/>); a line item no other shipment ships counts whole.
        /// </summary>
        private Money GetShippedExtendedPrice(IShipment shipment, ILineItem lineItem, Currency currency)
        {
            var price = _lineItemCalculator.GetExtendedPrice(lineItem, currency);
            if (!IsSharedLineItem(shipment, lineItem))
            {
                return price;
            }
            return new Money(GetShippedPart((Shipment)shipment, lineItem, price.Amount, currency), currency);
        }

        /// <summary>
        /// Gets the part of a line's extended price that the shipment ships, rounded from the quantity that the form's
        /// shipments up to this one ship, less the part before it, so that the shipments' parts add up to the line (the
        /// storefront's company payment step counts its shipments so too).
        /// </summary>
        public static decimal GetShippedPart(Shipment shipment, ILineItem lineItem, decimal extendedPrice, Currency currency)
        {
            var shippedBefore = shipment.Parent.Shipments.Cast<Shipment>().TakeWhile(other => other != shipment)
                .Where(other => other.LineItems.Contains(lineItem)).Sum(other => Shipment.GetLineItemQuantity(other, lineItem.LineItemId));
            var shipped = shippedBefore + Shipment.GetLineItemQuantity(shipment, lineItem.LineItemId);
            return currency.Round(extendedPrice * shipped / lineItem.Quantity) - currency.Round(extendedPrice * shippedBefore / lineItem.Quantity);
        }

        /// <summary>Gets whether other shipments of the shipment's form ship the line item too.</summary>
        private static bool IsSharedLineItem(IShipment shipment, ILineItem lineItem)
        {
            var formShipment = shipment as Shipment;
            return formShipment?.Parent != null && formShipment.Parent.Shipments.Any(other => other != formShipment && other.LineItems.Contains(lineItem));
        }

        public virtual Money GetShippingReturnItemsTotal(IShipment shipment, Currency currency)
        {
            return Sum(shipment.LineItems.OfType<IReturnLineItem>().Select(lineItem => _returnLineItemCalculator.GetExtendedPrice(lineItem, currency)), currency);
        }

        public virtual ShippingTotals GetShippingTotals(IShipment shipment, IMarket market, Currency currency)
        {
            return new ShippingTotals(
                GetShippingItemsTotal(shipment, currency),
                GetDiscountedShippingAmount(shipment, market, currency),
                GetShippingTax(shipment, market, currency),
                shipment.LineItems.ToDictionary(lineItem => lineItem, lineItem => _lineItemCalculator.GetLineItemPrices(lineItem, currency)));
        }

        /// <summary>
        /// Gets the tax on the discounted shipping cost. A shipment that keeps its calculated amounts
        /// gives its stored tax while that is up to date, and stores a freshly worked out one.
        /// </summary>
        public virtual Money GetShippingTax(IShipment shipment, IMarket market, Currency currency)
        {
            var calculatedAmount = shipment as IShipmentCalculatedAmount;
            if (calculatedAmount != null && calculatedAmount.IsShippingTaxUpToDate)
            {
                return new Money(calculatedAmount.ShippingTax, currency);
            }

            var shippingTax = CalculateShippingTax(shipment, market, currency, GetDiscountedShippingAmount(shipment, market, currency));
            if (calculatedAmount != null)
            {
                calculatedAmount.ShippingTax = shippingTax.Amount;
                calculatedAmount.IsShippingTaxUpToDate = true;
            }
            return shippingTax;
        }

        /// <summary>
        /// Gets the sales tax of the shipment's items at its address, rounded to the currency as its shipping tax is. A
        /// line item that other shipments of its form ship too is taxed on the part this shipment ships
        /// (<see cref="GetShippedExtendedPrice"/>), and not through the tax the line keeps, which is that of the whole line
        /// at the address it was worked out for.
        /// </summary>
        public virtual Money GetSalesTax(IShipment shipment, IMarket market, Currency currency)
        {
            return Sum(shipment.LineItems.Select(lineItem => IsSharedLineItem(shipment, lineItem)
                ? _taxCalculator.GetSalesTax(lineItem, market, shipment.ShippingAddress, GetShippedExtendedPrice(shipment, lineItem, currency))
                : _lineItemCalculator.GetSalesTax(lineItem, market, currency, shipment.ShippingAddress)), currency).Round();
        }

        public virtual Money GetReturnShippingTax(IShipment shipment, IMarket market, Currency currency)
        {
            return CalculateShippingTax(shipment, market, currency, GetDiscountedShippingAmount(shipment, market, currency));
        }

        public virtual Money GetReturnSalesTax(IShipment shipment, IMarket market, Currency currency)
        {
            return Sum(shipment.LineItems.OfType<IReturnLineItem>().Select(lineItem => _returnLineItemCalculator.GetSalesTax(lineItem, market, currency, shipment.ShippingAddress)), currency);
        }

        public virtual ShippingTotals GetReturnShippingTotals(IShipment shipment, Currency currency)
        {
            return new ShippingTotals(
                GetShippingReturnItemsTotal(shipment, currency),
                new Money(decimal.Zero, currency),
                new Money(decimal.Zero, currency),
                shipment.LineItems.OfType<IReturnLineItem>().ToDictionary(lineItem => (ILineItem)lineItem, lineItem => _returnLineItemCalculator.GetLineItemPrices(lineItem, currency)));
        }

        private Money CalculateShippingTax(IShipment shipment, IMarket market, Currency currency, Money shippingAmount)
        {
            var lineItems = shipment.LineItems.ToList();
            var itemsTotal = GetShippingItemsTotal(shipment, currency).Amount;
            var shippingTax = new Money(decimal.Zero, currency);
            foreach (var lineItem in lineItems)
            {
                // With no item value to share by, the cost is shared equally.
                var share = itemsTotal != decimal.Zero
                    ? GetShippedExtendedPrice(shipment, lineItem, currency).Amount / itemsTotal
                    : decimal.One / lineItems.Count;
                shippingTax += _taxCalculator.GetShippingTax(lineItem, market, shipment.ShippingAddress, new Money(shippingAmount.Amount * share, currency));
            }
            return new Money(currency.Round(shippingTax.Amount), currency);
        }

        private static Money Sum(IEnumerable<Money> amounts, Currency currency)
        {
            return amounts.Aggregate(new Money(decimal.Zero, currency), (total, amount) => total + amount);
        }
    }
}
