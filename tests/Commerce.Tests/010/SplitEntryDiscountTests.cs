using System;
using System.Linq;
using EPiServer.Commerce.Marketing;
using EPiServer.Commerce.Order;
using EPiServer.Commerce.Order.Internal;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Managers;
using Xunit;

namespace Commerce.Tests.Part010
{
    [Collection("ServiceLocator")]
    public class SplitEntryDiscountTests
    {
        /// <summary>
        /// A placed order whose wine two shipments ship on lines of their own (2 and 1 bottles), with a back-office manual
        /// discount of 1.00 on the wine: the promotion engine (the back office's validation) spreads it over both lines by
        /// their quantities, 0.67 and the rounding rest 0.33 on the last.
        /// </summary>
        [Fact]
        public void An_entrys_saving_is_spread_over_the_lines_that_hold_it_by_their_quantities()
        {
            using (var host = new CommerceDatabaseHost("ReadWrite"))
            {
                var factory = host.Get<IOrderGroupFactory>();
                var cart = host.Get<IOrderRepository>().Create<ICart>(Guid.NewGuid(), Cart.DefaultName);
                var form = factory.CreateOrderForm(cart);
                cart.Forms.Add(form);
                foreach (var quantity in new[] { 2m, 1m })
                {
                    var shipment = factory.CreateShipment(cart);
                    cart.AddShipment(form, shipment);
                    var lineItem = factory.CreateLineItem("wine", cart);
                    lineItem.Quantity = quantity;
                    lineItem.PlacedPrice = 14m;
                    cart.AddLineItem(shipment, lineItem);
                }
                form.AddManualDiscounts("wine", 1m, "Loyal customer");
                IOrderGroup order = PurchaseOrderManager.GetNewPurchaseOrderFromCart((Cart)cart);

                host.Get<IPromotionEngine>().Run(order, new PromotionEngineSettings());
                Assert.Equal(new[] { "2 0.67", "1 0.33" }, order.GetFirstForm().GetAllLineItems().Select(l => l.Quantity.ToString("0") + " " + l.GetEntryDiscountValue().ToString("0.00")));
            }
        }
    }
}
