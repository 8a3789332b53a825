using System;
using System.Linq;
using EPiServer.Commerce.Order;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Search;
using Mediachase.Data.Provider;
using Xunit;

namespace Commerce.Tests.Part010
{
    /// <summary>Carts, purchase orders and payment plans stored through the order repository on the database stand-in.</summary>
    [Collection("ServiceLocator")]
    public class OrderRepositoryTests
    {
        [Fact]
        public void A_cart_is_saved_changed_copied_to_a_payment_plan_and_deleted()
        {
            using (var host = new CommerceDatabaseHost())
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
                var socks = factory.CreateLineItem("socks", cart);
                socks.Quantity = 3;
                socks.PlacedPrice = 4m;
                cart.AddLineItem(shipment, socks);
                var address = factory.CreateOrderAddress(cart);
                address.Id = "Home";
                address.City = "Stockholm";
                shipment.ShippingAddress = address;
                var payment = factory.CreatePayment(cart);
                payment.Amount = 32m;
                payment.PaymentMethodName = "Cash";
                cart.AddPayment(form, payment);

                int cartId = repository.Save(cart).OrderGroupId;
                var loaded = repository.Load<ICart>(cartId);
                Assert.Equal(new[] { "shirt", "socks" }, loaded.GetFirstShipment().LineItems.Select(l => l.Code).OrderBy(c => c));
                Assert.Equal("Stockholm", loaded.GetFirstShipment().ShippingAddress.City);
                Assert.Equal(32m, loaded.GetFirstForm().Payments.Single().Amount);
                Assert.Equal(cartId, repository.Load<ICart>(customerId, Cart.DefaultName).Single().OrderLink.OrderGroupId);

                loaded.GetFirstShipment().LineItems.Single(l => l.Code == "socks").Quantity = 5;
                repository.Save(loaded);
                loaded = repository.Load<ICart>(cartId);
                Assert.Equal(5m, loaded.GetFirstShipment().LineItems.Single(l => l.Code == "socks").Quantity);

                int planId = repository.SaveAsPaymentPlan(loaded).OrderGroupId;
                Assert.Equal(2, repository.Load<IPaymentPlan>(planId).GetFirstShipment().LineItems.Count);

                repository.Delete(loaded.OrderLink);
                Assert.Null(repository.Load<ICart>(cartId));
                Assert.Empty(repository.Load<ICart>(customerId, Cart.DefaultName));
                Assert.Equal(planId, repository.Load<IPaymentPlan>(customerId, null).Single().OrderLink.OrderGroupId);
            }
        }

        [Fact]
        public void The_order_factory_gives_an_empty_order_its_form_and_shipment_and_a_null_payment_adds_none()
        {
            using (var host = new CommerceDatabaseHost())
            {
                var factory = host.Get<IOrderFactory>();
                var repository = host.Get<IOrderRepository>();
                var plan = factory.CreatePaymentPlan(Guid.NewGuid(), "Monthly");
                Assert.Throws<ArgumentNullException>(() => plan.AddPayment(null));
                Assert.Empty(plan.Forms);

                var wine = factory.CreateLineItem("wine");
                wine.Quantity = 2;
                wine.PlacedPrice = 12.5m;
                plan.AddLineItem(wine);
                plan.AddLineItem(factory.CreateLineItem("cheese"));
                plan.AddShipment(factory.CreateShipment());
                var payment = factory.CreatePayment();
                payment.Amount = 25m;
                payment.PaymentMethodName = "Cash";
                plan.AddPayment(payment);

                var loaded = repository.Load<IPaymentPlan>(repository.Save(plan).OrderGroupId);
                var form = loaded.Forms.Single();
                Assert.Equal("Monthly", form.Name);
                Assert.Equal(new[] { "wine", "cheese" }, form.Shipments.First().LineItems.Select(l => l.Code));
                Assert.Equal(2, form.Shipments.Count);
                Assert.Equal(25m, form.Payments.Single().Amount);
                repository.Delete(loaded.OrderLink);
            }
        }

        [Fact]
        public void Orders_are_found_by_status_and_date_a_page_at_a_time()
        {
            using (var host = new CommerceDatabaseHost())
            {
                var repository = host.Get<IOrderRepository>();
                var customerId = Guid.NewGuid();
                foreach (var status in new[] { "Open", "Open", "Closed" })
                {
                    var cart = (Cart)repository.Create<ICart>(customerId, status + Guid.NewGuid());
                    cart.Status = status;
                    repository.Save(cart);
                }

                var values = new DataParameters();
                values.Add(new DataParameter("CustomerId", customerId, DataParameterType.UniqueIdentifier));
                values.Add(new DataParameter("Since", DateTime.UtcNow.AddHours(-1), DataParameterType.DateTime));
                var parameters = new OrderSearchParameters { SqlWhereClause = "CustomerId = @CustomerId and Status = 'Open' and Modified >= @Since" };
                int total;
                Assert.Single(OrderContext.Current.Search<Cart>(parameters, new OrderSearchOptions { StartingRecord = 1, RecordsToRetrieve = 10 }, values, out total));
                Assert.Equal(2, total);
                parameters.SqlWhereClause = "CustomerId = @CustomerId and Modified < @Since";
                Assert.Empty(OrderContext.Current.Search<Cart>(parameters, new OrderSearchOptions { RecordsToRetrieve = 10 }, values, out total));
            }
        }
    }
}
