using System;
using System.Linq;
using EPiServer.Commerce.Order;
using Mediachase.Commerce.Orders;
using Mediachase.MetaDataPlus.Configurator;
using Xunit;

namespace Commerce.Tests.Part010
{
    /// <summary>
    /// User meta fields of an order's line items and payments, which saving writes to the tables of their meta
    /// classes, are read back when the order is loaded again, as the order group's own are.
    /// </summary>
    [Collection("ServiceLocator")]
    public class ChildMetaFieldTests
    {
        private static string UserField(MetaClass metaClass)
        {
            var field = MetaField.Create(OrderContext.MetaDataContext, "Mediachase.Commerce.Orders.User", "Note" + Guid.NewGuid().ToString("N").Substring(0, 8),
                "Note", "", MetaDataType.ShortString, 256, true, false, false, false);
            metaClass.AddField(field);
            return field.Name;
        }

        [Fact]
        public void Meta_fields_of_a_line_item_and_a_payment_are_read_back_after_reloading()
        {
            using (var host = new CommerceDatabaseHost("ReadWrite"))
            {
                var repository = host.Get<IOrderRepository>();
                var factory = host.Get<IOrderGroupFactory>();
                var cart = repository.Create<ICart>(Guid.NewGuid(), Cart.DefaultName);
                var form = cart.GetFirstForm() ?? factory.CreateOrderForm(cart);
                if (!cart.Forms.Contains(form))
                    cart.Forms.Add(form);
                var shipment = factory.CreateShipment(cart);
                cart.AddShipment(form, shipment);
                var shirt = factory.CreateLineItem("shirt", cart);
                shirt.Quantity = 1;
                cart.AddLineItem(shipment, shirt);
                var payment = factory.CreatePayment(cart);
                payment.Amount = 10m;
                cart.AddPayment(form, payment);

                var lineItemField = UserField(((LineItem)shirt).MetaClass);
                var paymentField = UserField(((Payment)payment).MetaClass);
                ((LineItem)shirt)[lineItemField] = "gift wrap";
                ((Payment)payment)[paymentField] = "paid at the desk";
                var cartId = repository.Save(cart).OrderGroupId;

                var loaded = repository.Load<ICart>(cartId);
                Assert.Equal("gift wrap", ((LineItem)loaded.GetFirstShipment().LineItems.Single())[lineItemField]);
                Assert.Equal("paid at the desk", ((Payment)loaded.GetFirstForm().Payments.Single())[paymentField]);
                Assert.Equal(1m, loaded.GetFirstShipment().LineItems.Single().Quantity);
            }
        }
    }
}
