using System;
using System.Linq;
using EPiServer.Commerce.Order;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Dto;
using Mediachase.Commerce.Orders.Managers;
using Xunit;

namespace Commerce.Tests.Part010
{
    /// <summary>Return forms with their reasons, and pick lists, on purchase orders stored on the database stand-in.</summary>
    [Collection("ServiceLocator")]
    public class ReturnAndPickListTests
    {
        private static PurchaseOrder CreatePurchaseOrder(CommerceDatabaseHost host)
        {
            var repository = host.Get<IOrderRepository>();
            var factory = host.Get<IOrderGroupFactory>();
            var cart = repository.Create<ICart>(Guid.NewGuid(), Cart.DefaultName);
            var form = factory.CreateOrderForm(cart);
            cart.Forms.Add(form);
            var shipment = factory.CreateShipment(cart);
            cart.AddShipment(form, shipment);
            var shirt = factory.CreateLineItem("shirt", cart);
            shirt.Quantity = 3;
            shirt.PlacedPrice = 10m;
            cart.AddLineItem(shipment, shirt);
            return OrderContext.Current.Get<PurchaseOrder>(repository.SaveAsPurchaseOrder(cart).OrderGroupId);
        }

        [Fact]
        public void A_return_with_a_stored_reason_is_saved_with_its_order_and_its_receipt_acknowledged_through_the_service()
        {
            using (var host = new CommerceDatabaseHost("ReadWrite"))
            {
                string tooSmall = "Too small " + Guid.NewGuid(), withdrawn = "Withdrawn " + Guid.NewGuid();
                var reasons = new ReturnReasonsDto();
                foreach (var text in new[] { tooSmall, withdrawn })
                {
                    var row = reasons.ReturnReasonDictionary.NewReturnReasonDictionaryRow();
                    row.ReturnReasonText = text;
                    row.Ordering = reasons.ReturnReasonDictionary.Count;
                    row.Visible = text == tooSmall;
                    reasons.ReturnReasonDictionary.Rows.Add(row);
                }
                ReturnReasonsManager.SaveReturnReason(reasons);
                var visible = ReturnReasonsManager.GetReturnReasonsDto(false).ReturnReasonDictionary.Select(r => r.ReturnReasonText).ToList();
                Assert.Contains(tooSmall, visible);
                Assert.DoesNotContain(withdrawn, visible);
                Assert.Contains(withdrawn, ReturnReasonsManager.GetReturnReasonsDto(true).ReturnReasonDictionary.Select(r => r.ReturnReasonText));
                var reason = ReturnReasonsManager.GetReturnReasonByName(tooSmall).ReturnReasonDictionary.Single();
                Assert.Equal(tooSmall, ReturnReasonsManager.GetReturnReasonById(reason.ReturnReasonId).ReturnReasonDictionary.Single().ReturnReasonText);

                var order = CreatePurchaseOrder(host);
                var returnForm = ReturnExchangeManager.AddNewReturnFormToPurchaseOrder(order);
                ReturnExchangeManager.AddNewReturnLineItemToReturnForm(returnForm, order.OrderForms[0].LineItems[0], 1, reason.ReturnReasonText);
                Assert.Throws<ArgumentOutOfRangeException>(() => ReturnExchangeManager.AddNewReturnLineItemToReturnForm(returnForm, order.OrderForms[0].LineItems[0], 4, reason.ReturnReasonText));
                order.AcceptChanges();

                var repository = host.Get<IOrderRepository>();
                var stored = repository.Load<IPurchaseOrder>(order.OrderGroupId);
                var storedReturn = stored.ReturnForms.Single();
                Assert.Equal(ReturnFormStatus.AwaitingStockReturn, storedReturn.Status);
                var returned = storedReturn.GetAllLineItems().Single();
                Assert.Equal(1m, returned.ReturnQuantity);
                Assert.Equal(tooSmall, ((LineItem)returned).ReturnReason);
                Assert.Equal("shirt", stored.GetFirstForm().GetAllLineItems().Single().Code);

                var service = host.Get<IReturnOrderService>();
                service.AcknowledgeReceiptOfItems(storedReturn);
                Assert.Throws<InvalidOperationException>(() => service.AcknowledgeReceiptOfItems(storedReturn));
                repository.Save(stored);
                Assert.Equal(ReturnFormStatus.AwaitingCompletion, repository.Load<IPurchaseOrder>(order.OrderGroupId).ReturnForms.Single().Status);
            }
        }

        [Fact]
        public void A_pick_list_counts_the_shipments_being_packed_on_it()
        {
            using (var host = new CommerceDatabaseHost("ReadWrite"))
            {
                var lists = new PickListDto();
                lists.PickList.AddPickListRow("Morning", DateTime.UtcNow, null, "north");
                PickListManager.SaveDto(lists);
                var pickListId = lists.PickList.Single().PickListId;
                Assert.True(pickListId > 0);

                var order = CreatePurchaseOrder(host);
                order.OrderForms[0].Shipments[0].PickListId = pickListId;
                order.OrderForms[0].Shipments[0].Status = OrderShipmentStatus.Packing.ToString();
                order.AcceptChanges();

                PickListManager.ClearPicklistCache();
                Assert.Equal(1, PickListManager.GetPackingShipmentsCount(pickListId));
                Assert.Equal(0, PickListManager.GetPackingShipmentsCount(pickListId + 1));
                var dto = PickListManager.GetDto();
                Assert.Equal("Morning", PickListManager.GetPickListsByWarehouse(dto, "north", false).Single().Name);
                Assert.Empty(PickListManager.GetPickListsByWarehouse(dto, "south", false));

                PickListManager.GetPickListById(dto, pickListId).Delete();
                PickListManager.SaveDto(dto);
                Assert.Null(PickListManager.GetPickListById(PickListManager.GetDto(), pickListId));
            }
        }
    }
}
