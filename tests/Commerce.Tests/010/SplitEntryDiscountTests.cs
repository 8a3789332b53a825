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
        /// A placed order whose wine (4 x 14.00) three shipments ship on lines of their own, in the form's order as the
        /// storefront's split leaves them (the last shipment's bottle first, then home's 1 and the office's 2), with a
        /// back-office manual discount of 6.86 on the wine: the promotion engine (the back office's validation) and the
        /// workflow's recalculation spread it in the shipments' order, so that the lines cost what the basket's shipments
        /// count of the line of 49.14: 12.29, 24.57 and 12.28 (the form's order gave 12.28, 24.58 and 12.28).
        /// </summary>
        [Fact]
        public void An_entrys_saving_is_spread_over_a_split_orders_lines_as_the_baskets_shipments_count_them()
        {
            using (var host = new CommerceDatabaseHost("ReadWrite"))
            {
                var order = PlacedOrder(host, 3, new[] { (2, "wine", 1m, 14m), (0, "wine", 1m, 14m), (1, "wine", 2m, 14m) },
                    form => form.AddManualDiscounts("wine", 6.86m, "Loyal customer"));
                Func<string[]> prices = () => order.GetFirstForm().Shipments.Select(s => s.LineItems.Single())
                    .Select(l => (l.PlacedPrice * l.Quantity - l.GetEntryDiscountValue()).ToString("0.00")).ToArray();

                host.Get<IPromotionEngine>().Run(order, new PromotionEngineSettings());
                Assert.Equal(new[] { "12.29", "24.57", "12.28" }, prices());
                OrderStatusManager.RecalculatePurchaseOrder(order);
                Assert.Equal(new[] { "12.29", "24.57", "12.28" }, prices());
            }
        }

        /// <summary>
        /// A placed order whose line of 3 bottles two shipments share (home 2, office 1, as a line is moved to a new
        /// shipment), with a cheese at home and a line of the wine of the office's own: the promotion engine weighs the
        /// shared line once, as the workflow does, in a manual discount of 4.00 on the wine (3.00 and 1.00, by the lines'
        /// quantities) and in an order saving of 9.30 (by the lines' prices after it: 34.50, 9.00 and 11.50 of 55.00).
        /// </summary>
        [Fact]
        public void A_line_that_two_shipments_share_is_weighed_once_in_an_entrys_and_an_orders_saving()
        {
            using (var host = new CommerceDatabaseHost("ReadWrite"))
            {
                IOrderGroup order = PlacedOrder(host, 2, new[] { (0, "wine", 3m, 12.50m), (0, "cheese", 1m, 9m), (1, "wine", 1m, 12.50m) },
                    form => form.AddManualDiscounts("wine", 4m, "Loyal customer"));
                var shipments = order.GetFirstForm().Shipments.Cast<Shipment>().ToList();
                shipments[0].SetLineItemQuantity(0, 2m);
                shipments[1].AddLineItemIndex(0, 1m);
                order.GetFirstForm().Promotions.Add(new PromotionInformation { Name = "Order week", DiscountType = DiscountType.Order, OrderForm = new PromotionInformationOrderForm { SavedAmount = 9.30m } });

                host.Get<IPromotionEngine>().Run(order, new PromotionEngineSettings());
                Assert.Equal(new[] { "wine 3.00 5.83", "cheese 0.00 1.52", "wine 1.00 1.95" }, order.GetFirstForm().GetAllLineItems().Distinct()
                    .Select(l => l.Code + " " + l.GetEntryDiscountValue().ToString("0.00") + " " + l.GetOrderDiscountValue().ToString("0.00")));
            }
        }

        /// <summary>
        /// A placed order whose form holds WINE-001 (2 x 18.00, shared home 1 / office 1), WINE-003 (20.00, the office's
        /// only) and WINE-002 (2 x 9.00, shared), in that order, with an order saving of 4.02: the promotion engine (the
        /// back office's validation) and the workflow's recalculation spread it over the form's lines in the form's order,
        /// 1.96 / 1.09 and the rounding rest 0.97 on WINE-002 (the engine took the shipments' order, the rest on WINE-003).
        /// </summary>
        [Fact]
        public void An_orders_saving_is_spread_over_the_forms_lines_in_the_forms_order_by_the_engine_as_by_the_workflow()
        {
            using (var host = new CommerceDatabaseHost("ReadWrite"))
            {
                var order = PlacedOrder(host, 2, new[] { (0, "WINE-001", 2m, 18m), (1, "WINE-003", 1m, 20m), (0, "WINE-002", 2m, 9m) },
                    form => form.Promotions.Add(new PromotionInformation { Name = "Order week", DiscountType = DiscountType.Order, OrderForm = new PromotionInformationOrderForm { SavedAmount = 4.02m } }));
                var shipments = order.OrderForms[0].Shipments.Cast<Shipment>().ToList();
                foreach (int index in new[] { 0, 2 })
                {
                    shipments[0].SetLineItemQuantity(index, 1m);
                    shipments[1].AddLineItemIndex(index, 1m);
                }
                Func<string[]> discounts = () => order.OrderForms[0].LineItems.Cast<ILineItem>().Select(l => l.Code + " " + l.GetOrderDiscountValue().ToString("0.00")).ToArray();

                host.Get<IPromotionEngine>().Run(order, new PromotionEngineSettings());
                Assert.Equal(new[] { "WINE-001 1.96", "WINE-003 1.09", "WINE-002 0.97" }, discounts());
                OrderStatusManager.RecalculatePurchaseOrder(order);
                Assert.Equal(new[] { "WINE-001 1.96", "WINE-003 1.09", "WINE-002 0.97" }, discounts());
            }
        }

        /// <summary>
        /// The purchase order placed from a cart of one form with the number of shipments and the lines (the index of
        /// their shipment, code, quantity and price), whose form is given its saving first.
        /// </summary>
        private static PurchaseOrder PlacedOrder(CommerceDatabaseHost host, int shipmentCount, (int, string, decimal, decimal)[] lines, Action<IOrderForm> saving)
        {
            var factory = host.Get<IOrderGroupFactory>();
            var cart = host.Get<IOrderRepository>().Create<ICart>(Guid.NewGuid(), Cart.DefaultName);
            cart.MarketId = Mediachase.Commerce.MarketId.Default;
            var form = factory.CreateOrderForm(cart);
            cart.Forms.Add(form);
            var shipments = Enumerable.Range(0, shipmentCount).Select(i => factory.CreateShipment(cart)).ToList();
            shipments.ForEach(shipment => cart.AddShipment(form, shipment));
            foreach (var (shipment, code, quantity, price) in lines)
            {
                var lineItem = factory.CreateLineItem(code, cart);
                lineItem.Quantity = quantity;
                lineItem.PlacedPrice = price;
                cart.AddLineItem(shipments[shipment], lineItem);
            }
            saving(form);
            return PurchaseOrderManager.GetNewPurchaseOrderFromCart((Cart)cart);
        }
    }
}
