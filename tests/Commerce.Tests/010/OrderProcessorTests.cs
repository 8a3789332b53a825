using System;
using System.Collections.Generic;
using System.Linq;
using EPiServer.Commerce.Order;
using EPiServer.Commerce.Order.Internal;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Managers;
using Mediachase.MetaDataPlus.Configurator;
using Xunit;

namespace Commerce.Tests.Part010
{
    public class OrderProcessorTests
    {
        private readonly IShipmentProcessor _shipments = new DefaultShipmentProcessor();
        private readonly IPurchaseOrderProcessor _orders = new DefaultPurchaseOrderProcessor();

        /// <summary>A stored purchase order with no meta class, so that no meta-data database is needed.</summary>
        private class StoredPurchaseOrder : OrderGroup, IPurchaseOrder
        {
            public StoredPurchaseOrder() : base(Guid.NewGuid(), (MetaClass)null) { }
            public string OrderNumber { get; set; }
            public DateTime? ExpirationDate { get; set; }
            public ICollection<IReturnOrderForm> ReturnForms { get; } = new List<IReturnOrderForm>();
        }

        private class StoredForm : OrderForm
        {
            public StoredForm() : base((MetaClass)null) { }
        }

        private class StoredShipment : Shipment
        {
            public StoredShipment() : base((MetaClass)null) { }
        }

        private class StoredLineItem : LineItem
        {
            public StoredLineItem() : base((MetaClass)null) { }
        }

        private static IPurchaseOrder CreateOrder(int shipments)
        {
            IPurchaseOrder order = new StoredPurchaseOrder();
            var form = new StoredForm();
            order.Forms.Add(form);
            for (int i = 0; i < shipments; i++)
            {
                IShipment shipment = new StoredShipment();
                ((IOrderForm)form).Shipments.Add(shipment);
                shipment.OrderShipmentStatus = OrderShipmentStatus.AwaitingInventory;
            }
            order.OrderStatus = OrderStatus.InProgress;
            return order;
        }

        [Fact]
        public void ShipsAShipmentThroughPickListAndCompletesTheOrderWhenAllAreDone()
        {
            var order = CreateOrder(2);
            var first = order.Forms.Single().Shipments.First();
            var second = order.Forms.Single().Shipments.Last();

            Assert.Empty(_shipments.ReleaseShipment(order, first).Result);
            _shipments.AddShipmentToPicklist(order, first, 7);
            Assert.Equal(OrderShipmentStatus.Packing, first.OrderShipmentStatus);
            Assert.Equal(7, first.PickListId);
            _shipments.CompleteShipment(order, first);
            Assert.Equal(OrderShipmentStatus.Shipped, first.OrderShipmentStatus);
            Assert.Equal(OrderStatus.PartiallyShipped, order.OrderStatus);

            _shipments.CancelShipment(order, second);
            Assert.Equal(OrderShipmentStatus.Cancelled, second.OrderShipmentStatus);
            Assert.Equal(OrderStatus.Completed, order.OrderStatus);
        }

        [Fact]
        public void ReportsBackorderedLinesOnRelease()
        {
            var order = CreateOrder(1);
            var shipment = order.Forms.Single().Shipments.Single();
            var line = new StoredLineItem { Code = "wine", Quantity = 3m, InStockQuantity = 1m, BackorderQuantity = 2m };
            shipment.LineItems.Add(line);
            shipment.LineItems.Add(new StoredLineItem { Code = "glass", Quantity = 1m, InStockQuantity = 1m });

            var result = _shipments.ReleaseShipment(order, shipment);

            Assert.Same(line, result.Result.Single().Key);
            Assert.Equal(OrderShipmentStatus.Released, shipment.OrderShipmentStatus);
        }

        [Fact]
        public void RefusesStepsOutOfOrder()
        {
            var order = CreateOrder(1);
            var shipment = order.Forms.Single().Shipments.Single();

            Assert.Throws<InvalidOperationException>(() => _shipments.CompleteShipment(order, shipment));
            Assert.Throws<InvalidOperationException>(() => _shipments.RemoveShipmentFromPicklist(order, shipment));
            Assert.Throws<InvalidOperationException>(() => _orders.ReleaseOrder(order));

            // A pickup shipment is handed over straight from awaiting inventory.
            ((Shipment)shipment).ShippingMethodName = "In Store Pickup";
            _shipments.CompleteShipment(order, shipment);
            Assert.Equal(OrderStatus.Completed, order.OrderStatus);
        }

        [Fact]
        public void HoldsReleasesAndCancelsAnOrderButLeavesShippedShipments()
        {
            var order = CreateOrder(2);
            var shipped = order.Forms.Single().Shipments.First();
            var open = order.Forms.Single().Shipments.Last();
            _shipments.ReleaseShipment(order, shipped);
            _shipments.CompleteShipment(order, shipped);

            _orders.HoldOrder(order);
            Assert.Equal(OrderStatus.OnHold, order.OrderStatus);
            Assert.Equal(OrderShipmentStatus.OnHold, open.OrderShipmentStatus);
            _orders.ReleaseOrder(order);
            Assert.Equal(OrderShipmentStatus.AwaitingInventory, open.OrderShipmentStatus);

            _orders.CancelOrder(order);
            Assert.Equal(OrderStatus.Cancelled, order.OrderStatus);
            Assert.Equal(OrderShipmentStatus.Shipped, shipped.OrderShipmentStatus);
            Assert.Equal(OrderShipmentStatus.Cancelled, open.OrderShipmentStatus);
            Assert.Throws<InvalidOperationException>(() => _orders.HoldOrder(order));
        }

        [Fact]
        public void TellsHandoffShippingMethodsByName()
        {
            Assert.True(ShippingManager.IsHandoffShippingMethod("In Store Pickup"));
            Assert.True(ShippingManager.IsHandoffShippingMethod("store delivery"));
            Assert.False(ShippingManager.IsHandoffShippingMethod("Ground"));
            Assert.False(ShippingManager.IsHandoffShippingMethod(null));
        }
    }
}
