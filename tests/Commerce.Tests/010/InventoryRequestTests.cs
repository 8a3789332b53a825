using System;
using System.Collections.Generic;
using System.Linq;
using Mediachase.Commerce.InventoryService;
using Mediachase.Commerce.InventoryService.BusinessLogic;
using Xunit;

namespace Commerce.Tests.Part010
{
    public class InventoryRequestTests
    {
        private static readonly DateTime Now = new DateTime(2024, 6, 1, 0, 0, 0, DateTimeKind.Utc);
        private readonly OperationKeySerializer _serializer = new OperationKeySerializer();

        private static InventoryRecord Record(string code, string warehouse, decimal purchase, decimal preorder = 0, decimal backorder = 0, bool tracked = true, DateTime? purchaseOpens = null)
        {
            var opens = purchaseOpens ?? Now.AddDays(-1);
            return new InventoryRecord(code, warehouse, tracked, purchase, preorder, backorder, 0, 0, 0, opens, Now.AddDays(-10), opens, 0, 0);
        }

        private ProcessorResult Process(IEnumerable<InventoryRecord> records, params InventoryRequestItem[] items)
        {
            var request = new InventoryRequest(Now, items, null);
            var processor = new RequestProcessorFactory(_serializer).CreateProcessor(new InMemoryInventory(records), request);
            Assert.True(processor.IsValid);
            return processor.Process();
        }

        private static InventoryRequestItem Item(int index, InventoryRequestType type, string code, string warehouse, decimal quantity, string key = null)
        {
            return new InventoryRequestItem(index, type, code, warehouse, quantity, key, null);
        }

        [Fact]
        public void PurchaseTakesStockAndItsKeyNamesTheChange()
        {
            var result = Process(new[] { Record("SKU-1", "WH1", 5) }, Item(0, InventoryRequestType.Purchase, "SKU-1", "wh1", 3));

            Assert.True(result.Response.IsSuccess);
            var item = result.Response.Items.Single();
            Assert.Equal(InventoryResponseType.Success, item.ResponseType);
            Assert.Equal(InventoryResponseTypeInfo.Purchase, item.ResponseTypeInfo);
            Assert.Equal(2, item.PurchaseAvailableQuantity);
            var change = result.Changes.Single();
            Assert.Equal(new[] { -3m, 3m }, new[] { change.PurchaseAvailableChange, change.PurchaseRequestedChange });

            Assert.True(_serializer.TryDeserialize(item.OperationKey, out var type, out var keyed));
            Assert.Equal(InventoryRequestType.Purchase, type);
            Assert.Equal(-3m, keyed.PurchaseAvailableChange);
            Assert.False(_serializer.TryDeserialize("not a key", out type, out keyed));
        }

        [Fact]
        public void OneItemShortOfStockFailsTheWholeRequest()
        {
            var records = new[] { Record("SKU-1", "WH1", 5), Record("SKU-2", "WH1", 1) };
            var result = Process(records,
                Item(0, InventoryRequestType.Purchase, "SKU-1", "WH1", 2),
                Item(1, InventoryRequestType.Purchase, "SKU-2", "WH1", 2));

            Assert.False(result.Response.IsSuccess);
            Assert.Null(result.Changes);
            Assert.Equal(InventoryResponseType.OtherItemFailed, result.Response.Items[0].ResponseType);
            Assert.Null(result.Response.Items[0].OperationKey);
            Assert.Equal(InventoryResponseType.NotEnough, result.Response.Items[1].ResponseType);
            // The caller sees the stock as it was, since nothing is written.
            Assert.Equal(5, result.Response.Items[0].PurchaseAvailableQuantity);
        }

        [Fact]
        public void PurchaseBeforeItOpensTakesPreorderStock()
        {
            var result = Process(new[] { Record("SKU-1", "WH1", 5, preorder: 4, purchaseOpens: Now.AddDays(7)) },
                Item(0, InventoryRequestType.Purchase, "SKU-1", "WH1", 3));

            var item = result.Response.Items.Single();
            Assert.Equal(InventoryResponseTypeInfo.Preorder, item.ResponseTypeInfo);
            Assert.Equal(new[] { 5m, 1m }, new[] { item.PurchaseAvailableQuantity, item.PreorderAvailableQuantity });
        }

        [Fact]
        public void CancelUndoesAndCompleteSettlesAnEarlierPurchase()
        {
            var record = Record("SKU-1", "WH1", 5);
            var key = Process(new[] { record }, Item(0, InventoryRequestType.Purchase, "SKU-1", "WH1", 3)).Response.Items[0].OperationKey;
            var afterPurchase = new InventoryRecord(record) { PurchaseAvailableQuantity = 2, PurchaseRequestedQuantity = 3 };

            var cancelled = Process(new[] { afterPurchase }, Item(0, InventoryRequestType.Cancel, null, null, 0, key)).Changes.Single();
            Assert.Equal(new[] { 3m, -3m }, new[] { cancelled.PurchaseAvailableChange, cancelled.PurchaseRequestedChange });

            var completed = Process(new[] { afterPurchase }, Item(0, InventoryRequestType.Complete, null, null, 0, key));
            Assert.Equal(new[] { 0m, -3m }, new[] { completed.Changes.Single().PurchaseAvailableChange, completed.Changes.Single().PurchaseRequestedChange });
            Assert.Null(completed.Response.Items[0].OperationKey);
        }

        [Fact]
        public void BackorderNeedsBackorderStockAndTracking()
        {
            var result = Process(new[] { Record("SKU-1", "WH1", 0, backorder: 2) }, Item(0, InventoryRequestType.Backorder, "SKU-1", "WH1", 2));
            var change = result.Changes.Single();
            Assert.Equal(new[] { -2m, 2m }, new[] { change.BackorderAvailableChange, change.BackorderRequestedChange });

            // Completing a backorder turns it into a purchase.
            var completed = Process(new[] { Record("SKU-1", "WH1", 4) }, Item(0, InventoryRequestType.Complete, null, null, 0, result.Response.Items[0].OperationKey));
            Assert.True(_serializer.TryDeserialize(completed.Response.Items[0].OperationKey, out var type, out _));
            Assert.Equal(InventoryRequestType.Purchase, type);

            Assert.Equal(InventoryResponseType.NotEnough,
                Process(new[] { Record("SKU-1", "WH1", 0) }, Item(0, InventoryRequestType.Backorder, "SKU-1", "WH1", 1)).Response.Items[0].ResponseType);
            Assert.Equal(InventoryResponseType.NotEnough,
                Process(new[] { Record("SKU-1", "WH1", 0, backorder: 2) }, Item(0, InventoryRequestType.Backorder, "SKU-1", "WH1", 3)).Response.Items[0].ResponseType);
            Assert.Equal(InventoryResponseType.ItemIsUntracked,
                Process(new[] { Record("SKU-1", "WH1", 0, backorder: 2, tracked: false) }, Item(0, InventoryRequestType.Backorder, "SKU-1", "WH1", 1)).Response.Items[0].ResponseType);
        }

        [Fact]
        public void MalformedOrAmbiguousItemsAreRejected()
        {
            var records = new[] { Record("SKU-1", "WH1", 5), Record("SKU-1", "WH2", 5) };
            Assert.Equal(InventoryResponseType.InvalidRequest,
                Process(records, Item(0, InventoryRequestType.Purchase, "SKU-1", "WH1", -1)).Response.Items[0].ResponseType);
            Assert.Equal(InventoryResponseType.MultipleWarehouseInventories,
                Process(records, Item(0, InventoryRequestType.Purchase, "SKU-1", null, 1)).Response.Items[0].ResponseType);
            Assert.Equal(InventoryResponseType.InventoryNotFound,
                Process(records, Item(0, InventoryRequestType.Purchase, "SKU-9", "WH1", 1)).Response.Items[0].ResponseType);
            Assert.Equal(InventoryResponseType.NotSupported,
                Process(records, Item(0, InventoryRequestType.Allocate, "SKU-1", "WH1", 1)).Response.Items[0].ResponseType);

            var twice = new InventoryRequest(Now, new[] { Item(0, InventoryRequestType.Purchase, "SKU-1", "WH1", 1), Item(0, InventoryRequestType.Purchase, "SKU-1", "WH2", 1) }, null);
            var processor = new RequestProcessorFactory(_serializer).CreateProcessor(new InMemoryInventory(records), twice);
            Assert.False(processor.IsValid);
            Assert.All(processor.GetInvalidResponse().Items, x => Assert.Equal(InventoryResponseType.InvalidRequest, x.ResponseType));
        }

        /// <summary>
        /// Inventory records held in memory; only the reads a request makes are served.
        /// </summary>
        private class InMemoryInventory : IInventoryService
        {
            private readonly List<InventoryRecord> _records;

            public InMemoryInventory(IEnumerable<InventoryRecord> records)
            {
                _records = records.ToList();
            }

            public IList<InventoryRecord> QueryByPartialKey(IEnumerable<InventoryKey> partialKeys)
            {
                return _records.Where(r => partialKeys.Any(k =>
                        string.Equals(k.CatalogEntryCode, r.CatalogEntryCode, StringComparison.OrdinalIgnoreCase) &&
                        (string.IsNullOrEmpty(k.WarehouseCode) || string.Equals(k.WarehouseCode, r.WarehouseCode, StringComparison.OrdinalIgnoreCase))))
                    .Select(r => new InventoryRecord(r)).ToList();
            }

            public IInventoryService GetCacheSkippingInstance() => this;

            public InventoryRecord Get(string catalogEntryCode, string warehouseCode) => throw new NotSupportedException();
            public IList<InventoryRecord> List() => throw new NotSupportedException();
            public IList<InventoryRecord> QueryByEntry(IEnumerable<string> catalogEntryCodes) => throw new NotSupportedException();
            public IList<InventoryRecord> QueryByEntry(IEnumerable<string> catalogEntryCodes, int offset, int count, out int totalCount) => throw new NotSupportedException();
            public IList<InventoryRecord> QueryByWarehouse(IEnumerable<string> warehouseCodes) => throw new NotSupportedException();
            public IList<InventoryRecord> QueryByWarehouse(IEnumerable<string> warehouseCodes, int offset, int count, out int totalCount) => throw new NotSupportedException();
            public IList<InventoryRecord> QueryByPartialKey(IEnumerable<InventoryKey> partialKeys, int offset, int count, out int totalCount) => throw new NotSupportedException();
            public InventoryResponse Request(InventoryRequest request) => throw new NotSupportedException();
            public void Save(IEnumerable<InventoryRecord> records) => throw new NotSupportedException();
            public void Insert(IEnumerable<InventoryRecord> records) => throw new NotSupportedException();
            public void Update(IEnumerable<InventoryRecord> records) => throw new NotSupportedException();
            public void Delete(IEnumerable<InventoryKey> inventoryKeys) => throw new NotSupportedException();
            public void Adjust(IEnumerable<InventoryChange> changes) => throw new NotSupportedException();
            public void DeleteByEntry(IEnumerable<string> catalogEntryCodes) => throw new NotSupportedException();
            public void DeleteByWarehouse(IEnumerable<string> warehouseCodes) => throw new NotSupportedException();
        }
    }
}
