using System;
using System.Collections.Generic;
using System.Linq;
using Mediachase.Commerce.InventoryService;
using Mediachase.Commerce.InventoryService.BusinessLogic;
using Mediachase.Commerce.InventoryService.Internal;
using Mediachase.Commerce.InventoryService.Storage;
using Xunit;

namespace Commerce.Tests.Part010
{
    public class InventoryServiceProviderTests
    {
        private static readonly DateTime Now = new DateTime(2024, 6, 1, 0, 0, 0, DateTimeKind.Utc);

        private static InventoryServiceProvider Provider(RecordingStorage storage)
        {
            return new InventoryServiceProvider(new RequestProcessorFactory(new OperationKeySerializer()), storage);
        }

        private static InventoryRequest Purchase(decimal quantity)
        {
            return new InventoryRequest(Now, new[] { new InventoryRequestItem(0, InventoryRequestType.Purchase, "SKU-1", "WH1", quantity, null, null) }, null);
        }

        [Fact]
        public void RequestWritesTheChangesOfASuccessfulPurchaseInOneTransaction()
        {
            var storage = new RecordingStorage();

            var response = Provider(storage).Request(Purchase(3));

            Assert.True(response.IsSuccess);
            Assert.Equal(1, storage.Transactions);
            var change = storage.Adjusted.Single();
            Assert.Equal("SKU-1", change.CatalogEntryCode);
            Assert.Equal(-3m, change.PurchaseAvailableChange);
        }

        [Fact]
        public void RequestWritesNothingWhenThePurchaseFails()
        {
            var storage = new RecordingStorage();

            var response = Provider(storage).Request(Purchase(8));

            Assert.False(response.IsSuccess);
            Assert.Empty(storage.Adjusted);
        }

        [Fact]
        public void RequestRejectsNull()
        {
            Assert.Throws<ArgumentNullException>(() => Provider(new RecordingStorage()).Request(null));
        }

        private class RecordingStorage : IInventoryStorage
        {
            private readonly InventoryRecord _record = new InventoryRecord("SKU-1", "WH1", true, 5, 0, 0, 0, 0, 0, Now.AddDays(-1), Now.AddDays(-10), Now.AddDays(-1), 0, 0);

            public int Transactions { get; private set; }

            public List<InventoryChange> Adjusted { get; } = new List<InventoryChange>();

            public void AsTransaction(Action action)
            {
                Transactions++;
                action();
            }

            public IList<InventoryRecord> QueryInventory(InventoryKeySet partialKeySet) => new List<InventoryRecord> { new InventoryRecord(_record) };
            public void AdjustInventory(IEnumerable<InventoryChange> changes) => Adjusted.AddRange(changes);
            public IInventoryStorage GetCacheSkippingInstance() => this;

            public IList<InventoryRecord> GetInventory(string catalogEntryCode) => throw new NotSupportedException();
            public IList<InventoryRecord> GetInventory(IEnumerable<string> catalogEntryCodes) => throw new NotSupportedException();
            public IList<InventoryRecord> ListInventory() => throw new NotSupportedException();
            public IList<InventoryRecord> QueryInventoryPaged(InventoryKeySet partialKeySet, int offset, int count, out int totalCount) => throw new NotSupportedException();
            public void SaveInventory(IEnumerable<InventoryRecord> inventory) => throw new NotSupportedException();
            public void InsertInventory(IEnumerable<InventoryRecord> inventory) => throw new NotSupportedException();
            public void UpdateInventory(IEnumerable<InventoryRecord> inventory) => throw new NotSupportedException();
            public void DeleteInventory(InventoryKeySet partialKeySet) => throw new NotSupportedException();
            public void DeleteInventory(IEnumerable<InventoryKey> inventoryKeys) => throw new NotSupportedException();
        }
    }
}
