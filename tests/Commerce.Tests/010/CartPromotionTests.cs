using System;
using System.Collections.Generic;
using System.Linq;
using EPiServer.Commerce.Marketing;
using EPiServer.Commerce.Order;
using EPiServer.Commerce.Order.Internal;
using Mediachase.Commerce;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Managers;
using Xunit;

namespace Commerce.Tests.Part010
{
    /// <summary>
    /// The promotion engine (the back office's cart validation) works out a cart's campaign promotions afresh at each run
    /// and leaves a placed order's as it was placed.
    /// </summary>
    [Collection("ServiceLocator")]
    public class CartPromotionTests
    {
        /// <summary>
        /// A cart of 2 wines at 14.00 and a cheese, in a market whose campaign takes 20 % off the wine: a promotion that an
        /// earlier run recorded goes, the manual discount stays and the campaign's is recorded and taken off (2 x 2.80).
        /// The promotion suspended, the cart loses it; the order placed before keeps it and its discount.
        /// </summary>
        [Fact]
        public void A_carts_campaign_promotions_are_worked_out_afresh_and_a_placed_orders_stay()
        {
            using (var host = new CommerceDatabaseHost("ReadWrite"))
            {
                string suffix = Guid.NewGuid().ToString("N").Substring(0, 6);
                var market = new MarketId("C" + suffix);
                int campaignId = new Random().Next(1, int.MaxValue);
                Part012.PromotionTests.Execute("insert into Campaign (CampaignId, Name) values (@Campaign, 'Spring'); insert into CampaignMarket (CampaignId, MarketId) values (@Campaign, @Market)",
                    new Dictionary<string, object> { { "@Campaign", campaignId }, { "@Market", market.Value } });
                Part012.PromotionTests.Promotion(campaignId, "Fifth off " + suffix, 1, 20m, "wine" + suffix);

                var factory = host.Get<IOrderGroupFactory>();
                var cart = host.Get<IOrderRepository>().Create<ICart>(Guid.NewGuid(), Cart.DefaultName);
                cart.MarketId = market;
                var form = factory.CreateOrderForm(cart);
                cart.Forms.Add(form);
                var shipment = factory.CreateShipment(cart);
                cart.AddShipment(form, shipment);
                foreach (var item in new[] { Tuple.Create("wine" + suffix, 2m, 14m), Tuple.Create("cheese" + suffix, 1m, 11.5m) })
                {
                    var lineItem = factory.CreateLineItem(item.Item1, cart);
                    lineItem.Quantity = item.Item2;
                    lineItem.PlacedPrice = item.Item3;
                    cart.AddLineItem(shipment, lineItem);
                }
                form.AddManualDiscounts("cheese" + suffix, 1m, "Loyal customer");
                form.Promotions.Add(new PromotionInformation { Name = "Earlier", DiscountType = DiscountType.LineItem });
                var engine = host.Get<IPromotionEngine>();
                Func<IOrderGroup, string[]> promotions = order => order.GetFirstForm().Promotions
                    .Select(p => p.Name + " " + p.DiscountType + " " + p.SavedAmount.ToString("0.00")).ToArray();
                Func<IOrderGroup, decimal> wineDiscount = order => order.GetFirstForm().GetAllLineItems().Single(l => l.Code == "wine" + suffix).GetEntryDiscountValue();

                engine.Run(cart, new PromotionEngineSettings());
                Assert.Equal(new[] { "Loyal customer Manual 1.00", "Fifth off " + suffix + " LineItem 5.60" }, promotions(cart));
                Assert.Equal(5.6m, wineDiscount(cart));

                var order = PurchaseOrderManager.GetNewPurchaseOrderFromCart((Cart)cart);
                Part012.PromotionTests.Execute("update Promotion set Status = 'suspended' where Name = @Name", new Dictionary<string, object> { { "@Name", "Fifth off " + suffix } });
                engine.Run(cart, new PromotionEngineSettings());
                engine.Run(order, new PromotionEngineSettings());
                Assert.Equal(new[] { "Loyal customer Manual 1.00" }, promotions(cart));
                Assert.Equal(0m, wineDiscount(cart));
                Assert.Equal(new[] { "Loyal customer Manual 1.00", "Fifth off " + suffix + " LineItem 5.60" }, promotions(order));
                Assert.Equal(5.6m, wineDiscount(order));
            }
        }

        /// <summary>
        /// A cart of 3 wines at 14.00 in a market whose campaign takes 12.25 % off the wine: the saving recorded, and taken
        /// off the line, is the cent-rounded 5.15 (of 5.145), so the line is charged 36.85 and its discount and price add up to 42.00.
        /// </summary>
        [Fact]
        public void A_carts_campaign_saving_is_recorded_and_charged_to_the_cent()
        {
            using (var host = new CommerceDatabaseHost("ReadWrite"))
            {
                string suffix = Guid.NewGuid().ToString("N").Substring(0, 6);
                int campaignId = new Random().Next(1, int.MaxValue);
                Part012.PromotionTests.Execute("insert into Campaign (CampaignId, Name) values (@Campaign, 'Spring'); insert into CampaignMarket (CampaignId, MarketId) values (@Campaign, @Market)",
                    new Dictionary<string, object> { { "@Campaign", campaignId }, { "@Market", "C" + suffix } });
                Part012.PromotionTests.Promotion(campaignId, "Eighth off " + suffix, 1, 12.25m, "wine" + suffix);
                var factory = host.Get<IOrderGroupFactory>();
                var cart = host.Get<IOrderRepository>().Create<ICart>(Guid.NewGuid(), Cart.DefaultName);
                (cart.MarketId, cart.Currency) = (new MarketId("C" + suffix), new Currency("USD"));
                var form = factory.CreateOrderForm(cart);
                cart.Forms.Add(form);
                var shipment = factory.CreateShipment(cart);
                cart.AddShipment(form, shipment);
                var lineItem = factory.CreateLineItem("wine" + suffix, cart);
                (lineItem.Quantity, lineItem.PlacedPrice) = (3m, 14m);
                cart.AddLineItem(shipment, lineItem);

                host.Get<IPromotionEngine>().Run(cart, new PromotionEngineSettings());
                Assert.Equal(new[] { 5.15m, 5.15m, 36.85m }, new[] { form.Promotions.Single().SavedAmount, lineItem.GetEntryDiscountValue(), lineItem.GetExtendedPrice(cart.Currency).Amount });
            }
        }
    }
}
