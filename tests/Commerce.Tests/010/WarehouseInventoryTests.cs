using System;
using System.Linq;
using EPiServer.Commerce.Order;
using Mediachase.Commerce.Inventory;
using Mediachase.Commerce.InventoryService;
using Mediachase.Commerce.Orders;
using Xunit;

namespace Commerce.Tests.Part010
{
    /// <summary>Warehouses and their inventory through the repository and inventory service that the start-up registers.</summary>
    [Collection("ServiceLocator")]
    public class WarehouseInventoryTests
    {
        private static readonly DateTime Past = new DateTime(2020, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        private static Warehouse NewWarehouse(string code, string name) =>
            new Warehouse { Code = code, Name = name, IsActive = true, IsFulfillmentCenter = true, ContactInformation = new WarehouseContactInformation { City = "Stockholm", CountryCode = "SWE" } };

        [Fact]
        public void Two_warehouses_hold_inventory_that_is_reserved_cancelled_and_totalled()
        {
            using (var host = new CommerceDatabaseHost())
            {
                var warehouses = host.Get<IWarehouseRepository>();
                var inventory = host.Get<IInventoryService>();
                string suffix = Guid.NewGuid().ToString("N").Substring(0, 6);
                string north = "N" + suffix, south = "S" + suffix, sku = "Boot-" + suffix;

                warehouses.Save(NewWarehouse(north, "North"));
                warehouses.Save(NewWarehouse(south, "South"));
                var saved = warehouses.Get(north);
                Assert.Equal("North", saved.Name);
                Assert.Equal("Stockholm", saved.ContactInformation.City);
                Assert.Equal(saved.Code, warehouses.Get(saved.WarehouseId.Value).Code);
                Assert.Contains(warehouses.List(), w => w.Code == south);
                var renamed = new Warehouse(saved) { Name = "Northern" };
                warehouses.Save(renamed);
                Assert.Equal("Northern", warehouses.Get(north).Name);
                Assert.ThrowsAny<Exception>(() => warehouses.Save(NewWarehouse(north, "Again")));

                inventory.Insert(new[]
                {
                    new InventoryRecord(sku, north, true, 10, 0, 0, 0, 0, 0, Past, Past, Past, 0, 0),
                    new InventoryRecord(sku, south, true, 4, 0, 0, 0, 0, 0, Past, Past, Past, 0, 0)
                });
                Assert.ThrowsAny<Exception>(() => inventory.Insert(new[] { new InventoryRecord(sku, north, true, 1, 0, 0, 0, 0, 0, Past, Past, Past, 0, 0) }));

                var response = inventory.Request(new InventoryRequest(DateTime.UtcNow, new[] { new InventoryRequestItem(0, InventoryRequestType.Purchase, sku, north, 3, null, null) }, null));
                Assert.True(response.IsSuccess);
                var reserved = inventory.Get(sku, north);
                Assert.Equal(7m, reserved.PurchaseAvailableQuantity);
                Assert.Equal(3m, reserved.PurchaseRequestedQuantity);
                Assert.False(inventory.Request(new InventoryRequest(DateTime.UtcNow, new[] { new InventoryRequestItem(0, InventoryRequestType.Purchase, sku, south, 5, null, null) }, null)).IsSuccess);

                string key = response.Items.Single().OperationKey;
                Assert.True(inventory.Request(new InventoryRequest(DateTime.UtcNow, new[] { new InventoryRequestItem(0, InventoryRequestType.Cancel, null, null, 0, key, null) }, null)).IsSuccess);
                Assert.Equal(10m, inventory.Get(sku, north).PurchaseAvailableQuantity);
                Assert.Equal(14m, inventory.QueryByEntry(new[] { sku }).Sum(r => r.PurchaseAvailableQuantity));
                Assert.Single(inventory.QueryByWarehouse(new[] { south }));
                inventory.Update(new[] { new InventoryRecord(sku, south, true, 6, 0, 0, 0, 0, 0, Past, Past, Past, 0, 0), new InventoryRecord(sku, "None", true, 1, 0, 0, 0, 0, 0, Past, Past, Past, 0, 0) });
                Assert.Equal(16m, inventory.QueryByEntry(new[] { sku }).Sum(r => r.PurchaseAvailableQuantity));

                warehouses.Delete(warehouses.Get(south).WarehouseId.Value);
                Assert.Null(warehouses.Get(south));
                Assert.Equal(north, inventory.QueryByEntry(new[] { sku }).Single().WarehouseCode);
            }
        }

        /// <summary>
        /// The order API's stock reservation for a cart's line of two bottles split one and one over two shipments of the
        /// warehouse: each shipment reserves the bottle it ships, under an operation key of its own.
        /// </summary>
        [Fact]
        public void A_line_split_over_two_shipments_reserves_what_each_shipment_ships()
        {
            using (var host = new CommerceDatabaseHost())
            {
                var inventory = host.Get<IInventoryService>();
                var factory = host.Get<IOrderGroupFactory>();
                string suffix = Guid.NewGuid().ToString("N").Substring(0, 6), warehouse = "W" + suffix, sku = "Cava-" + suffix;
                inventory.Insert(new[] { new InventoryRecord(sku, warehouse, true, 10, 0, 0, 0, 0, 0, Past, Past, Past, 0, 0) });
                var cart = host.Get<IOrderRepository>().Create<ICart>(Guid.NewGuid(), Cart.DefaultName);
                var form = factory.CreateOrderForm(cart);
                cart.Forms.Add(form);
                var shipments = new[] { factory.CreateShipment(cart), factory.CreateShipment(cart) };
                foreach (var shipment in shipments)
                {
                    form.Shipments.Add(shipment);
                    shipment.WarehouseCode = warehouse;
                }
                var line = factory.CreateLineItem(sku, cart);
                line.Quantity = 2;
                cart.AddLineItem(shipments[0], line);
                ((Shipment)shipments[0]).SetLineItemQuantity(0, 1);
                ((Shipment)shipments[1]).AddLineItemIndex(0, 1);

                foreach (var shipment in shipments)
                {
                    host.Get<IInventoryProcessor>().AdjustInventoryOrRemoveLineItem(shipment, OrderStatus.InProgress, (l, issue) => Assert.Fail(issue.ToString()));
                    Assert.Single(((IShipmentInventory)shipment).GetOperationKeys(line));
                }
                var record = inventory.Get(sku, warehouse);
                Assert.Equal(new[] { 8m, 2m }, new[] { record.PurchaseAvailableQuantity, record.PurchaseRequestedQuantity });
            }
        }
    }
}
