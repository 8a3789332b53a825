using System.Collections.Generic;
using System.Linq;
using EPiServer.Commerce.Order;
using EPiServer.Commerce.Order.Internal;
using Mediachase.Commerce;
using Mediachase.Commerce.Markets;
using Mediachase.Commerce.Orders;
using Mediachase.MetaDataPlus.Configurator;
using Xunit;

namespace Commerce.Tests.Part010
{
    public class OrderTotalsTests
    {
        /// <summary>Stands in for the tax rates kept in the database: 10% sales tax, 20% shipping tax, no sales tax in Canada.</summary>
        private class TenPercentTax : ITaxCalculator
        {
            public int Calls;

            public Money GetSalesTax(ILineItem lineItem, IMarket market, IOrderAddress shippingAddress, Money basePrice)
            {
                Calls++;
                return new Money(shippingAddress?.CountryCode == "CAN" ? 0m : basePrice.Amount * 0.1m, basePrice.Currency);
            }

            public Money GetSalesTax(IEnumerable<ILineItem> lineItems, IMarket market, IOrderAddress shippingAddress, Currency currency)
            {
                throw new System.NotSupportedException();
            }

            public Money GetShippingTax(ILineItem lineItem, IMarket market, IOrderAddress shippingAddress, Money basePrice)
            {
                return new Money(basePrice.Amount * 0.2m, basePrice.Currency);
            }
        }

        private class OneMarket : IMarketService
        {
            public IMarket Market;
            public IEnumerable<IMarket> GetAllMarkets() => new[] { Market };
            public IMarket GetMarket(MarketId marketId) => Market;
            public void CreateMarket(IMarket market) { }
            public void UpdateMarket(IMarket market) { }
            public void DeleteMarket(MarketId marketId) { }
        }

        private readonly TenPercentTax _tax = new TenPercentTax();
        private readonly OneMarket _markets = new OneMarket { Market = new MarketImpl(new MarketId("US")) };
        private readonly DefaultLineItemCalculator _lineItemCalculator;
        private readonly DefaultReturnLineItemCalculator _returnLineItemCalculator;
        private readonly DefaultOrderGroupCalculator _orderGroupCalculator;

        public OrderTotalsTests()
        {
            _lineItemCalculator = new DefaultLineItemCalculator(_tax);
            _returnLineItemCalculator = new DefaultReturnLineItemCalculator(_tax);
            _orderGroupCalculator = new DefaultOrderGroupCalculator(
                new DefaultOrderFormCalculator(new DefaultShippingCalculator(_lineItemCalculator, _returnLineItemCalculator, _tax)), _markets);
        }

        private InMemoryOrderGroup CreateOrder()
        {
            var order = new InMemoryOrderGroup(_markets.Market, new Currency("USD"));
            var form = order.Forms.Single();
            form.HandlingTotal = 1m;
            var shipment = form.Shipments.Single();
            var wine = new InMemoryLineItem { Code = "wine", PlacedPrice = 10m, Quantity = 3m };
            wine.SetEntryDiscountValue(2m);
            wine.SetOrderDiscountValue(1m);
            shipment.LineItems.Add(wine);
            shipment.LineItems.Add(new InMemoryLineItem { Code = "glass", PlacedPrice = 5m, Quantity = 2m });
            ((IShipmentCalculatedAmount)shipment).ShippingCost = 7m;
            shipment.SetShipmentDiscount(2m);
            return order;
        }

        [Fact]
        public void TotalsAnOrderFromItsLinesShippingHandlingAndTax()
        {
            var order = CreateOrder();

            var totals = _orderGroupCalculator.GetOrderGroupTotals(order);

            // Items 27 + 10, shipping 7 - 2, handling 1, sales tax 3.70, shipping tax 1.00.
            Assert.Equal(new Money(37m, "USD"), order.GetSubTotal(_orderGroupCalculator));
            Assert.Equal(new Money(5m, "USD"), totals.ShippingTotal);
            Assert.Equal(new Money(4.70m, "USD"), totals.TaxTotal);
            Assert.Equal(new Money(47.70m, "USD"), order.GetTotal(_orderGroupCalculator));
            Assert.Equal(new Money(3m, "USD"), _orderGroupCalculator.GetOrderDiscountTotal(order));
        }

        [Fact]
        public void LeavesTaxOutOfTheTotalWhenPricesIncludeIt()
        {
            var order = CreateOrder();
            ((MarketImpl)_markets.Market).PricesIncludeTax = true;

            Assert.Equal(new Money(43m, "USD"), order.GetTotal(_orderGroupCalculator));
        }

        [Fact]
        public void KeepsTheSalesTaxUntilALineChanges()
        {
            var order = CreateOrder();
            var line = order.Forms.Single().Shipments.Single().LineItems.First();
            var market = _markets.Market;

            Assert.Equal(new Money(2.70m, "USD"), _lineItemCalculator.GetSalesTax(line, market, order.Currency, null));
            Assert.Equal(new Money(2.70m, "USD"), _lineItemCalculator.GetSalesTax(line, market, order.Currency, null));
            line.Quantity = 4m;
            Assert.Equal(new Money(3.70m, "USD"), _lineItemCalculator.GetSalesTax(line, market, order.Currency, null));
            Assert.Equal(2, _tax.Calls);
        }

        [Fact]
        public void ExtendedPriceTakesOffBothDiscountsAndDiscountedPriceOnlyTheEntryOne()
        {
            var line = CreateOrder().Forms.Single().Shipments.Single().LineItems.First();

            var prices = _lineItemCalculator.GetLineItemPrices(line, new Currency("USD"));

            Assert.Equal(27m, prices.ExtendedPrice.Amount);
            Assert.Equal(28m, prices.DiscountedPrice.Amount);
        }

        [Fact]
        public void ReturnsDiscountsPerUnitRoundedToTheCurrency()
        {
            var line = new InMemoryLineItem { Code = "wine", PlacedPrice = 10m, Quantity = 3m, ReturnQuantity = 2m };
            line.SetEntryDiscountValue(10m);

            var prices = _returnLineItemCalculator.GetLineItemPrices(line, new Currency("USD"));

            // 3.33 off each of the 2 returned units.
            Assert.Equal(13.34m, prices.DiscountedPrice.Amount);
            Assert.Equal(13.34m, prices.ExtendedPrice.Amount);
        }

        [Fact]
        public void SetsDiscountsByExpressionRoundedToNineDecimals()
        {
            var line = new InMemoryLineItem { Code = "wine" };

            line.TrySetDiscountValue(x => x.EntryAmount, 1.2345678905m);

            Assert.Equal(1.234567891m, line.TryGetDiscountValue(x => x.EntryAmount));
            Assert.Equal(0m, ((ILineItem)null).TryGetDiscountValue(x => x.OrderAmount));
        }

        /// <summary>The stored order classes with no meta class, so that no meta-data database is needed.</summary>
        private class StoredOrder : OrderGroup
        {
            public StoredOrder() : base(System.Guid.NewGuid(), null) { }
        }

        private class StoredForm : OrderForm
        {
            public StoredForm() : base(null) { }
        }

        private class StoredShipment : Shipment
        {
            public StoredShipment() : base(null) { }
        }

        private class StoredLineItem : LineItem
        {
            public StoredLineItem() : base(null) { }
        }

        private class StoredAddress : OrderAddress
        {
            public StoredAddress(string name, string country) : base((MetaClass)null) { Name = name; CountryCode = country; }
        }

        [Fact]
        public void TotalsAStoredOrderBuiltThroughTheOrderInterfacesLikeAnInMemoryOne()
        {
            var order = new StoredOrder();
            IOrderGroup group = order;
            group.Currency = new Currency("USD");
            group.MarketId = _markets.Market.MarketId;
            var form = new StoredForm { HandlingTotal = 1m };
            group.Forms.Add(form);
            IShipment shipment = new StoredShipment();
            ((IOrderForm)form).Shipments.Add(shipment);
            var wine = new StoredLineItem { Code = "wine", PlacedPrice = 10m, Quantity = 3m };
            wine.SetEntryDiscountValue(2m);
            wine.SetOrderDiscountValue(1m);
            shipment.LineItems.Add(wine);
            shipment.LineItems.Add(new StoredLineItem { Code = "glass", PlacedPrice = 5m, Quantity = 2m });
            ((IShipmentCalculatedAmount)shipment).ShippingCost = 7m;
            shipment.SetShipmentDiscount(2m);

            Assert.Equal(2, form.LineItems.Count);
            Assert.Equal(new[] { "0", "1" }, ((Shipment)shipment).LineItemIndexes);
            Assert.Same(order, shipment.ParentOrderGroup);
            Assert.Equal(new Money(47.70m, "USD"), group.GetTotal(_orderGroupCalculator));

            // A line taken off its only shipment leaves the form, and the lines after it move up.
            shipment.LineItems.Remove(wine);
            Assert.Equal(new[] { "0" }, ((Shipment)shipment).LineItemIndexes);
            Assert.Equal("glass", shipment.LineItems.Single().Code);
            Assert.Equal(1, form.LineItems.Count);
        }

        [Fact]
        public void ALineThatTwoShipmentsShareCountsInEachThePartItShipsAndItsDiscountOnce()
        {
            IOrderGroup group = new StoredOrder();
            group.Currency = new Currency("USD");
            var form = new StoredForm();
            group.Forms.Add(form);
            Shipment home = new StoredShipment(), office = new StoredShipment();
            ((IOrderForm)form).Shipments.Add(home);
            ((IOrderForm)form).Shipments.Add(office);
            var wine = new StoredLineItem { Code = "wine", PlacedPrice = 10m, Quantity = 2m };
            wine.SetEntryDiscountValue(2m);
            ((IShipment)home).LineItems.Add(wine);
            home.SetLineItemQuantity(0, 1m);
            office.AddLineItemIndex(0, 1m);

            var totals = new DefaultOrderFormCalculator(new DefaultShippingCalculator(_lineItemCalculator, _returnLineItemCalculator, _tax))
                .GetOrderFormTotals(form, _markets.Market, group.Currency);

            // The line's 18.00 is shipped 9.00 and 9.00, each taxed 0.90; its 2.00 off counts once.
            Assert.Equal(new[] { 18m, 1.8m, 2m }, new[] { totals.SubTotal, totals.TaxTotal, totals.DiscountTotal }.Select(m => m.Amount));
        }

        [Fact]
        public void TheShipmentsPartsOfASharedLineAddUpToTheLineWhenItsHalvesFallBetweenCents()
        {
            IOrderGroup group = CreateStoredOrder(out Shipment home, out Shipment office);
            ((IShipment)home).LineItems.Single().SetEntryDiscountValue(0.01m);
            home.SetLineItemQuantity(0, 1m);
            office.AddLineItemIndex(0, 1m);

            // The wine's 24.99 is shipped 12.50 home, the first shipment, and the rest, 12.49, to the office with the 9.00 cheese.
            var totals = _orderGroupCalculator.GetOrderGroupTotals(group)[group.Forms.Single()];
            Assert.Equal(new[] { 12.5m, 21.49m, 33.99m }, new[] { totals[home].ItemsTotal, totals[office].ItemsTotal, totals.SubTotal }.Select(m => m.Amount));
        }

        /// <summary>An order of 2 x 12.50 shipped home and 1 x 9.00 to the office, with Home and Office in the USA and Toronto in Canada.</summary>
        private StoredOrder CreateStoredOrder(out Shipment home, out Shipment office)
        {
            var order = new StoredOrder();
            IOrderGroup group = order;
            group.Currency = new Currency("USD");
            group.MarketId = _markets.Market.MarketId;
            var form = new StoredForm();
            group.Forms.Add(form);
            home = new StoredShipment();
            office = new StoredShipment();
            ((IOrderForm)form).Shipments.Add(home);
            ((IOrderForm)form).Shipments.Add(office);
            ((IShipment)home).LineItems.Add(new StoredLineItem { Code = "wine", PlacedPrice = 12.5m, Quantity = 2m });
            ((IShipment)office).LineItems.Add(new StoredLineItem { Code = "cheese", PlacedPrice = 9m, Quantity = 1m });
            order.OrderAddresses.Add(new StoredAddress("Home", "USA"));
            order.OrderAddresses.Add(new StoredAddress("Office", "USA"));
            order.OrderAddresses.Add(new StoredAddress("Toronto", "CAN"));
            return order;
        }

        [Fact]
        public void EachReadOfTheTotalsTaxesEachShipmentAtTheAddressItHasThen()
        {
            IOrderGroup group = CreateStoredOrder(out Shipment home, out Shipment office);

            home.ShippingAddressId = "Toronto";
            office.ShippingAddressId = "Toronto";
            Assert.Equal(0m, _orderGroupCalculator.GetOrderGroupTotals(group).TaxTotal.Amount);
            home.ShippingAddressId = "Home";
            office.ShippingAddressId = "Office";
            Assert.Equal(3.40m, _orderGroupCalculator.GetOrderGroupTotals(group).TaxTotal.Amount);
            office.ShippingAddressId = "Toronto";
            Assert.Equal(2.50m, _orderGroupCalculator.GetOrderGroupTotals(group).TaxTotal.Amount);
        }

        [Fact]
        public void AnAddressEditedInPlaceTaxesEveryShipmentToItAtItsNewFieldsAndAPhoneNumberChangesNothing()
        {
            IOrderGroup group = CreateStoredOrder(out Shipment home, out Shipment office);
            home.ShippingAddressId = "Home";
            office.ShippingAddressId = "Home";
            Assert.Equal(3.40m, _orderGroupCalculator.GetOrderGroupTotals(group).TaxTotal.Amount);

            var address = ((IShipment)office).ShippingAddress;
            address.CountryCode = "CAN";
            Assert.Equal(0m, _orderGroupCalculator.GetOrderGroupTotals(group).TaxTotal.Amount);
            address.CountryCode = "USA";
            Assert.Equal(3.40m, _orderGroupCalculator.GetOrderGroupTotals(group).TaxTotal.Amount);
            int calls = _tax.Calls;
            address.DaytimePhoneNumber = "555 0100";
            Assert.Equal(3.40m, _orderGroupCalculator.GetOrderGroupTotals(group).TaxTotal.Amount);
            Assert.Equal(calls, _tax.Calls);
        }

        [Fact]
        public void BuildsAnInMemoryPurchaseOrderThroughTheFactoryAndTotalsItsCopyApart()
        {
            var factory = new EPiServer.Commerce.Orders.Internal.OrderGroupFactory(new IOrderGroupBuilder[] { new InMemoryOrderGroupBuilder() });
            var order = new InMemoryPurchaseOrder { Currency = new Currency("USD"), MarketId = _markets.Market.MarketId };
            var form = factory.CreateOrderForm(order);
            order.Forms.Add(form);
            var shipment = form.Shipments.Single();
            var wine = factory.CreateLineItem("wine", order);
            wine.PlacedPrice = 10m;
            wine.Quantity = 3m;
            shipment.LineItems.Add(wine);

            Assert.Same(order, shipment.ParentOrderGroup);
            Assert.Equal(new Money(33m, "USD"), order.GetTotal(_orderGroupCalculator));

            // The copy holds its own forms and lines, so a change to it leaves the source as it was.
            var copy = new InMemoryPurchaseOrder(order);
            copy.Forms.Single().Shipments.Single().LineItems.Single().Quantity = 1m;
            Assert.Equal(new Money(11m, "USD"), copy.GetTotal(_orderGroupCalculator));
            Assert.Equal(new Money(33m, "USD"), order.GetTotal(_orderGroupCalculator));
        }

        private class LateBuilder : InMemoryOrderGroupBuilder, IOrderGroupBuilder
        {
            public new int SortOrder => 1;
            public new System.Type[] ForType => new[] { typeof(InMemoryPurchaseOrder) };
            public new IPayment CreatePayment() => null;
        }

        [Fact]
        public void PicksTheBuilderWithTheHighestSortOrderAndRefusesUnknownOrders()
        {
            var factory = new EPiServer.Commerce.Orders.Internal.OrderGroupFactory(new IOrderGroupBuilder[] { new InMemoryOrderGroupBuilder(), new LateBuilder() });

            Assert.Null(factory.CreatePayment(new InMemoryPurchaseOrder()));
            Assert.IsType<InMemoryPayment>(factory.CreatePayment(new InMemoryOrderGroup(_markets.Market, new Currency("USD"))));
            Assert.Throws<KeyNotFoundException>(() => factory.CreatePayment(new StoredOrder()));
            Assert.Throws<System.NotSupportedException>(() => factory.CreateCardPayment(new InMemoryPurchaseOrder()));
        }
    }
}
