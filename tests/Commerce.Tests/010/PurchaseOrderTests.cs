using System;
using System.Linq;
using EPiServer.Commerce.Order;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Search;
using Xunit;

namespace Commerce.Tests.Part010
{
    /// <summary>
    /// Purchase orders made from carts. Saving a purchase order looks up its customer's contact, a business-foundation
    /// class that the read-write start-up installs, so the host starts read-write.
    /// </summary>
    [Collection("ServiceLocator")]
    public class PurchaseOrderTests
    {
        [Fact]
        public void A_cart_copied_to_a_purchase_order_is_loaded_by_customer_and_found_by_number()
        {
            using (var host = new CommerceDatabaseHost("ReadWrite"))
            {
                var repository = host.Get<IOrderRepository>();
                var factory = host.Get<IOrderGroupFactory>();
                var customerId = Guid.NewGuid();

                var cart = repository.Create<ICart>(customerId, Cart.DefaultName);
                var form = cart.GetFirstForm() ?? factory.CreateOrderForm(cart);
                if (!cart.Forms.Contains(form))
                    cart.Forms.Add(form);
                var shipment = factory.CreateShipment(cart);
                cart.AddShipment(form, shipment);
                var shirt = factory.CreateLineItem("shirt", cart);
                shirt.Quantity = 2;
                shirt.PlacedPrice = 10m;
                cart.AddLineItem(shipment, shirt);
                repository.Save(cart);

                var orderLink = repository.SaveAsPurchaseOrder(cart);
                var order = repository.Load<IPurchaseOrder>(orderLink.OrderGroupId);
                Assert.Equal("shirt", order.GetFirstShipment().LineItems.Single().Code);
                Assert.False(string.IsNullOrEmpty(order.OrderNumber));

                Assert.Equal(orderLink.OrderGroupId, repository.Load<IPurchaseOrder>(customerId, null).Single().OrderLink.OrderGroupId);
                Assert.Equal(orderLink.OrderGroupId, OrderContext.Current.GetPurchaseOrders(customerId).Single().OrderGroupId);

                var parameters = new OrderSearchParameters { SqlWhereClause = "CustomerId = '" + customerId + "'", SqlMetaWhereClause = "TrackingNumber = '" + order.OrderNumber + "'" };
                Assert.Equal(orderLink.OrderGroupId, OrderContext.Current.FindPurchaseOrders(parameters, new OrderSearchOptions { RecordsToRetrieve = 10 }).Single().OrderGroupId);
                parameters.SqlMetaWhereClause = "TrackingNumber = 'no such number'";
                Assert.Empty(OrderContext.Current.FindPurchaseOrders(parameters, new OrderSearchOptions { RecordsToRetrieve = 10 }));
            }
        }
    }
}
