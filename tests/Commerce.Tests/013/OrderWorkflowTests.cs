using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using EPiServer.Commerce.Marketing;
using EPiServer.Commerce.Order;
using EPiServer.Commerce.Order.Internal;
using EPiServer.ServiceLocation;
using Mediachase.Commerce;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Catalog.Objects;
using Mediachase.Commerce.Engine;
using Mediachase.Commerce.Inventory;
using Mediachase.Commerce.InventoryService;
using Mediachase.Commerce.InventoryService.BusinessLogic;
using Mediachase.Commerce.InventoryService.Internal;
using Mediachase.Commerce.InventoryService.Storage;
using Mediachase.Commerce.Markets;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Managers;
using Mediachase.MetaDataPlus.Configurator;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

#pragma warning disable 618 // WorkflowResults and WorkflowStatus are marked obsolete
namespace Commerce.Tests.Part013
{
    /// <summary>
    /// The order workflows run by name as the storefront and back office run them, on orders of no meta class kept in
    /// memory, with the part's calculators and inventory service on an in-memory inventory; the catalog context, as a web
    /// application host builds it, refuses the entry look-ups of cart validation.
    /// </summary>
    [Collection("ServiceLocator")]
    public class OrderWorkflowTests : IDisposable
    {
        private class TenPercentTax : ITaxCalculator
        {
            public Money GetSalesTax(ILineItem lineItem, IMarket market, IOrderAddress shippingAddress, Money basePrice) => new Money(basePrice.Amount * 0.1m, basePrice.Currency);
            public Money GetSalesTax(IEnumerable<ILineItem> lineItems, IMarket market, IOrderAddress shippingAddress, Currency currency) => throw new NotSupportedException();
            public Money GetShippingTax(ILineItem lineItem, IMarket market, IOrderAddress shippingAddress, Money basePrice) => new Money(0m, basePrice.Currency);
        }

        private class OneMarket : IMarketService
        {
            public static readonly IMarket Market = new MarketImpl(new MarketId("US"));
            public IEnumerable<IMarket> GetAllMarkets() => new[] { Market };
            public IMarket GetMarket(MarketId marketId) => Market;
            public void CreateMarket(IMarket market) { }
            public void UpdateMarket(IMarket market) { }
            public void DeleteMarket(MarketId marketId) { }
        }

        /// <summary>Inventory records kept in memory; the changes written are recorded.</summary>
        private class MemoryInventory : IInventoryStorage
        {
            public readonly List<InventoryRecord> Records = new List<InventoryRecord>();
            public readonly List<InventoryChange> Adjusted = new List<InventoryChange>();

            public void AsTransaction(Action action) => action();
            public IInventoryStorage GetCacheSkippingInstance() => this;
            public IList<InventoryRecord> GetInventory(string catalogEntryCode) => Records.Where(r => r.CatalogEntryCode == catalogEntryCode).ToList();
            public IList<InventoryRecord> GetInventory(IEnumerable<string> catalogEntryCodes) => Records.Where(r => catalogEntryCodes.Contains(r.CatalogEntryCode)).ToList();
            public IList<InventoryRecord> ListInventory() => Records.ToList();
            public IList<InventoryRecord> QueryInventory(InventoryKeySet partialKeySet) =>
                Records.Where(r => partialKeySet.Keys.Any(k => string.Equals(k.CatalogEntryCode, r.CatalogEntryCode, StringComparison.OrdinalIgnoreCase) && string.Equals(k.WarehouseCode, r.WarehouseCode, StringComparison.OrdinalIgnoreCase))).Select(r => new InventoryRecord(r)).ToList();
            public IList<InventoryRecord> QueryInventoryPaged(InventoryKeySet partialKeySet, int offset, int count, out int totalCount) => throw new NotSupportedException();
            public void AdjustInventory(IEnumerable<InventoryChange> changes) => Adjusted.AddRange(changes);
            public void SaveInventory(IEnumerable<InventoryRecord> inventory) => throw new NotSupportedException();
            public void InsertInventory(IEnumerable<InventoryRecord> inventory) => throw new NotSupportedException();
            public void UpdateInventory(IEnumerable<InventoryRecord> inventory) => throw new NotSupportedException();
            public void DeleteInventory(InventoryKeySet partialKeySet) => throw new NotSupportedException();
            public void DeleteInventory(IEnumerable<InventoryKey> inventoryKeys) => throw new NotSupportedException();
        }

        /// <summary>The services of a service provider, as the host's locator hands them out.</summary>
        private class ProviderLocator : IServiceLocator
        {
            private readonly IServiceProvider _provider;

            public ProviderLocator(IServiceProvider provider) => _provider = provider;

            public object GetService(Type serviceType) => _provider.GetService(serviceType);
            public object GetInstance(Type serviceType) => GetService(serviceType) ?? throw new InvalidOperationException(serviceType.FullName);
            public TService GetInstance<TService>() => (TService)GetInstance(typeof(TService));
            public IEnumerable<object> GetAllInstances(Type serviceType) => new[] { GetService(serviceType) }.Where(x => x != null);
            public IEnumerable<TService> GetAllInstances<TService>() => GetAllInstances(typeof(TService)).Cast<TService>();
            public bool TryGetExistingInstance(Type serviceType, out object instance) => (instance = GetService(serviceType)) != null;

            public bool TryGetExistingInstance<TService>(out TService instance)
            {
                object value;
                var found = TryGetExistingInstance(typeof(TService), out value);
                instance = found ? (TService)value : default(TService);
                return found;
            }
        }

        private class MemoryWarehouses : IWarehouseRepository
        {
            public readonly List<IWarehouse> Warehouses = new List<IWarehouse>();
            public IEnumerable<IWarehouse> List() => Warehouses;
            public IWarehouse Get(int warehouseId) => Warehouses.SingleOrDefault(w => w.WarehouseId == warehouseId);
            public IWarehouse Get(string warehouseCode) => Warehouses.SingleOrDefault(w => w.Code == warehouseCode);
            public IWarehouse GetDefaultWarehouse() => Warehouses.FirstOrDefault(w => w.IsPrimary);
            public void Save(IWarehouse warehouse) => throw new NotSupportedException();
            public void Delete(int warehouseId) => throw new NotSupportedException();
        }

        private class StoredOrder : OrderGroup
        {
            public StoredOrder() : base(Guid.NewGuid(), null) { }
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

        private readonly IServiceLocator _previous = ServiceLocator.Current;
        private readonly MemoryInventory _inventory = new MemoryInventory();
        private readonly MemoryWarehouses _warehouses = new MemoryWarehouses();

        public OrderWorkflowTests()
        {
            var services = new ServiceCollection();
            services.AddSingleton<ITaxCalculator, TenPercentTax>();
            services.AddSingleton<IMarketService, OneMarket>();
            services.AddSingleton<ILineItemCalculator, DefaultLineItemCalculator>();
            services.AddSingleton<IReturnLineItemCalculator, DefaultReturnLineItemCalculator>();
            services.AddSingleton<IShippingCalculator, DefaultShippingCalculator>();
            services.AddSingleton<IOrderFormCalculator, DefaultOrderFormCalculator>();
            services.AddSingleton<IOrderGroupCalculator, DefaultOrderGroupCalculator>();
            services.AddSingleton<IInventoryService>(new InventoryServiceProvider(new RequestProcessorFactory(new OperationKeySerializer()), _inventory));
            services.AddSingleton<ICatalogSystem>(Part010.CatalogLicenseTests.Catalog());
            services.AddSingleton<EPiServer.Framework.Cache.ISynchronizedObjectInstanceCache>(new EPiServer.Framework.Cache.MemoryObjectInstanceCache());
            services.AddSingleton<IWarehouseRepository>(_warehouses);
            ServiceLocator.SetLocator(new ProviderLocator(services.BuildServiceProvider()));
        }

        public void Dispose()
        {
            ServiceLocator.SetLocator(_previous);
        }

        /// <summary>An order of wine 3 x 10 and glass 2 x 5 in one shipment from WH1.</summary>
        private static StoredOrder CreateOrder()
        {
            var order = new StoredOrder();
            IOrderGroup group = order;
            group.Currency = new Currency("USD");
            group.MarketId = OneMarket.Market.MarketId;
            var form = new StoredForm();
            group.Forms.Add(form);
            var shipment = new StoredShipment { WarehouseCode = "WH1" };
            ((IOrderForm)form).Shipments.Add(shipment);
            shipment.LineItems.Add(new StoredLineItem { Code = "wine", PlacedPrice = 10m, Quantity = 3m });
            shipment.LineItems.Add(new StoredLineItem { Code = "glass", PlacedPrice = 5m, Quantity = 2m });
            return order;
        }

        private static ILineItem Line(OrderGroup order, string code) => order.OrderForms[0].LineItems.Cast<ILineItem>().Single(l => l.Code == code);

        [Fact]
        public void ValidatingACartReadsItsEntriesThroughTheCatalogWhichRefusesThem()
        {
            var order = CreateOrder();

            Assert.Throws<LicenseException>(() => OrderGroupWorkflowManager.RunWorkflow(order, OrderGroupWorkflowManager.CartValidateWorkflowName));
            Assert.Equal(3m, Line(order, "wine").Quantity);
        }

        [Fact]
        public void PreparingACartReadsItsEntriesThroughTheCatalogWhichRefusesThem()
        {
            var order = CreateOrder();
            var shipment = order.OrderForms[0].Shipments[0];
            shipment.WarehouseCode = null;
            _warehouses.Warehouses.Add(new Warehouse { Code = "NEAR", IsActive = true, IsFulfillmentCenter = true, FulfillmentPriorityOrder = 1 });

            // The entries are read before the fulfilment warehouse is picked, so none is.
            Assert.Throws<LicenseException>(() => OrderGroupWorkflowManager.RunWorkflow(order, OrderGroupWorkflowManager.CartPrepareWorkflowName));
            Assert.Null(shipment.WarehouseCode);
        }

        [Fact]
        public void RecalculatingAPurchaseOrderRedoesItsDiscountsFromItsPromotionsAndUpdatesTotals()
        {
            var order = CreateOrder();
            Line(order, "wine").SetEntryDiscountValue(9m);
            var form = (IOrderForm)order.OrderForms[0];
            form.Promotions.Add(new PromotionInformation { Name = "Wine week", DiscountType = DiscountType.LineItem, Entries = new List<PromotionInformationEntry> { new PromotionInformationEntry { EntryCode = "wine", SavedAmount = 2m }, new PromotionInformationEntry { EntryCode = "cheese", SavedAmount = 1m } } });
            form.Promotions.Add(new PromotionInformation { Name = "Four off", DiscountType = DiscountType.Order, OrderForm = new PromotionInformationOrderForm { SavedAmount = 4m } });

            var results = OrderStatusManager.RecalculatePurchaseOrder(order);

            Assert.Equal(WorkflowStatus.Completed, results.Status);
            // Wine 30 - 2 = 28 and glass 10 share the 4 off by price: 2.95 and the rest, 1.05.
            Assert.Equal(2m, Line(order, "wine").GetEntryDiscountValue());
            Assert.Equal(2.95m, Line(order, "wine").GetOrderDiscountValue());
            Assert.Equal(1.05m, Line(order, "glass").GetOrderDiscountValue());
            Assert.Equal(2m, ((LineItem)Line(order, "wine")).LineItemDiscountAmount);
            Assert.Equal(34m, order.SubTotal);
            Assert.Equal(34m + 3.4m, order.Total);
            Assert.Equal(order.Total, order.OrderForms[0].Total);
            Assert.Single(results.GetWarningsFromWorkflowResult(), w => w.Contains("cheese"));
        }

        [Fact]
        public void ProcessingAPurchaseOrdersPaymentRunsTotalsAndTax()
        {
            var order = CreateOrder();

            var results = OrderGroupWorkflowManager.RunWorkflow(order, "POProcessPayment");

            Assert.Same(order, results.OutputParameters["OrderGroup"]);
            Assert.Equal(40m, order.SubTotal);
            Assert.Equal(4m, order.TaxTotal);
            Assert.Equal(4m, order.OrderForms[0].TaxTotal);
            Assert.Equal(44m, order.Total);
        }

        [Fact]
        public void CheckoutWithoutPaymentTotalsTakesInventoryAndRedeemsPromotions()
        {
            var order = CreateOrder();
            var promotion = new PromotionInformation { Name = "Wine week", DiscountType = DiscountType.LineItem };
            ((IOrderForm)order.OrderForms[0]).Promotions.Add(promotion);
            _inventory.Records.Add(new InventoryRecord("wine", "WH1", true, 5, 0, 0, 0, 0, 0, DateTime.UtcNow.AddDays(-1), DateTime.UtcNow, DateTime.UtcNow, 0, 0));
            _inventory.Records.Add(new InventoryRecord("glass", "WH1", true, 5, 0, 0, 0, 0, 0, DateTime.UtcNow.AddDays(-1), DateTime.UtcNow, DateTime.UtcNow, 0, 0));

            var results = OrderGroupWorkflowManager.RunWorkflow(order, OrderGroupWorkflowManager.CartCheckOutWorkflowName, true,
                new Dictionary<string, object> { { "IsIgnoreProcessPayment", true }, { "ShouldIgnoreAdjustInventory", false } });

            Assert.Equal(WorkflowStatus.Completed, results.Status);
            Assert.Equal(44m, order.Total);
            Assert.Equal(new[] { "wine:-3", "glass:-2" }, _inventory.Adjusted.Select(c => c.CatalogEntryCode + ":" + c.PurchaseAvailableChange.ToString("0")));
            Assert.True(promotion.IsRedeemed);
            Assert.Empty(results.GetWarningsFromWorkflowResult());
        }

        [Fact]
        public void CheckoutLeavesInventoryAsItWasAndWarnsWhenAnItemRunsShort()
        {
            var order = CreateOrder();
            _inventory.Records.Add(new InventoryRecord("wine", "WH1", true, 5, 0, 0, 0, 0, 0, DateTime.UtcNow.AddDays(-1), DateTime.UtcNow, DateTime.UtcNow, 0, 0));
            _inventory.Records.Add(new InventoryRecord("glass", "WH1", true, 1, 0, 0, 0, 0, 0, DateTime.UtcNow.AddDays(-1), DateTime.UtcNow, DateTime.UtcNow, 0, 0));

            var results = OrderGroupWorkflowManager.RunWorkflow(order, OrderGroupWorkflowManager.CartCheckOutWorkflowName, true,
                new Dictionary<string, object> { { "IsIgnoreProcessPayment", true } });

            Assert.Empty(_inventory.Adjusted);
            Assert.Contains(results.GetWarningsFromWorkflowResult(), w => w.Contains("glass") && w.Contains("NotEnough"));
        }

        [Fact]
        public void AnUnknownWorkflowThrowsOrIsReportedAborted()
        {
            var order = CreateOrder();

            Assert.Throws<ArgumentOutOfRangeException>(() => OrderGroupWorkflowManager.RunWorkflow(order, "NoSuchWorkflow"));
            var results = OrderGroupWorkflowManager.RunWorkflow(order, "NoSuchWorkflow", false);
            Assert.Equal(WorkflowStatus.Aborted, results.Status);
            Assert.IsType<ArgumentOutOfRangeException>(results.Exception);
            Assert.Empty(results.GetWarningsFromWorkflowResult());
        }

        [Fact]
        public void AFailingStepTerminatesTheWorkflowWithItsException()
        {
            // With no order calculator the totals step fails, and the workflow's fault path hands the exception on.
            ServiceLocator.SetLocator(new ProviderLocator(new ServiceCollection().BuildServiceProvider()));
            var order = CreateOrder();

            var results = OrderGroupWorkflowManager.RunWorkflow(order, "POProcessPayment", false);

            Assert.Equal(WorkflowStatus.Terminated, results.Status);
            Assert.NotNull(results.Exception);
            Assert.Equal(0m, order.Total);
        }
    }
}
