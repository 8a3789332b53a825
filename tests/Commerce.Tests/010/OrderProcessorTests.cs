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
            public StoredPurchaseOrder() : base(Guid.NewGuid(), null) { }
            public string OrderNumber { get; set; }
            public DateTime? ExpirationDate { get; set; }
            public ICollection<IReturnOrderForm> ReturnForms { get; } = new List<IReturnOrderForm>();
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

        [Fact]
        public void AllowsReturnStepsByTheReturnFormStatus()
        {
            var form = new StoredForm { Name = OrderForm.ReturnName, Status = ReturnFormStatus.AwaitingStockReturn.ToString() };
            Assert.True(ReturnFormStatusManager.IsReturnForm(form));
            Assert.True(ReturnFormStatusManager.IsReturnEditable(form));
            Assert.True(ReturnFormStatusManager.IsAwaitingCompletable(form));
            Assert.False(ReturnFormStatusManager.IsReturnCompletable(form));
            Assert.True(ReturnFormStatusManager.IsAllowCreateExchangeOrder(form));

            form.Status = ReturnFormStatus.AwaitingCompletion.ToString();
            Assert.False(ReturnFormStatusManager.IsReturnEditable(form));
            Assert.True(ReturnFormStatusManager.IsReturnCompletable(form));
            Assert.True(ReturnFormStatusManager.IsReturnCancellable(form));

            form.Status = ReturnFormStatus.Complete.ToString();
            Assert.False(ReturnFormStatusManager.IsReturnCancellable(form));
            Assert.False(ReturnFormStatusManager.IsAllowCreateExchangeOrder(form));
        }

        [Fact]
        public void ReadsAnUnknownReturnStatusAsAwaitingStockReturnAndRefusesNoForm()
        {
            var form = new StoredForm { Status = "Lost" };

            Assert.Equal(ReturnFormStatus.AwaitingStockReturn, ReturnFormStatusManager.GetReturnFormStatus(form));
            Assert.False(ReturnFormStatusManager.IsReturnForm(form));
            Assert.Throws<ArgumentNullException>(() => ReturnFormStatusManager.IsReturnCancellable(null));
        }

        [Fact]
        public void ReceivesAndCancelsAReturnAndListsTheDiscountsOfItemsReturnedInFull()
        {
            var service = new DefaultReturnOrderService(null, _orders);
            var order = CreateOrder(1);
            var form = order.Forms.Single();
            form.Shipments.Single().LineItems.Add(new StoredLineItem { Code = "wine", Quantity = 2m });
            form.Shipments.Single().LineItems.Add(new StoredLineItem { Code = "glass", Quantity = 2m });
            form.Promotions.Add(Promotion("wine off", "wine"));
            form.Promotions.Add(Promotion("glass off", "glass"));
            form.Promotions.Add(Promotion("order off"));
            IReturnOrderForm returnForm = new StoredForm { Name = OrderForm.ReturnName };
            IShipment returnShipment = new StoredShipment();
            returnForm.Shipments.Add(returnShipment);
            returnShipment.LineItems.Add(new StoredLineItem { Code = "wine", Quantity = 2m, ReturnQuantity = 2m });
            returnShipment.LineItems.Add(new StoredLineItem { Code = "glass", Quantity = 2m, ReturnQuantity = 1m });
            order.ReturnForms.Add(returnForm);

            service.InvalidatePromotions(order, returnForm);
            Assert.Equal("wine off", returnForm.Promotions.Single().Name);

            service.AcknowledgeReceiptOfItems(returnForm);
            Assert.Equal(ReturnFormStatus.AwaitingCompletion, returnForm.Status);
            Assert.Throws<InvalidOperationException>(() => service.AcknowledgeReceiptOfItems(returnForm));
            service.CancelReturn(returnForm);
            Assert.Equal(ReturnFormStatus.Canceled, returnForm.Status);
            Assert.Throws<InvalidOperationException>(() => service.CancelReturn(returnForm));
            Assert.Throws<InvalidOperationException>(() => service.CreateExchangeOrder(order, form.Shipments.Single()));
        }

        private static EPiServer.Commerce.Marketing.PromotionInformation Promotion(string name, params string[] codes)
        {
            return new EPiServer.Commerce.Marketing.PromotionInformation
            {
                Name = name,
                Entries = codes.Select(c => new EPiServer.Commerce.Marketing.PromotionInformationEntry { EntryCode = c }).ToList()
            };
        }
    }
}
