using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Net.Configuration;
using System.Web;
using EPiServer.Business.Commerce.Welvoria.Controllers;
using EPiServer.Business.Commerce.Welvoria.Objects;
using EPiServer.Business.Commerce.Welvoria.Services;
using EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable;
using EPiServer.Commerce.Order;
using Mediachase.Commerce.Marketing;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Security;
using Xunit;

#pragma warning disable 618 // the legacy marketing context that the storefront keeps the coupon codes in
namespace Commerce.Tests.Part001
{
    public partial class CatalogStorefrontTests
    {
        /// <summary>
        /// A guest's basket of two bottles of the wine and one of another, delivered by Ground ($5.00) to the guest's
        /// address, with a promotion of a campaign of the market that takes the percentage off the wine (when its
        /// coupon code, if any, is entered). Answers the invoice method, which pays the order.
        /// </summary>
        private Mediachase.Commerce.Orders.Dto.PaymentMethodDto.PaymentMethodRow PromotionBasket(Shop shop, decimal percentage, string couponCode)
        {
            WineOff(shop, percentage, couponCode);
            var cart = new CartController();
            cart.AddToCart(shop.Catalog.VariationCode, 2);
            cart.AddToCart(shop.Catalog.CrossSellCode, 1);
            Guid ground = CheckoutMarketTests.AddShippingMethod(shop.Visitor, "Ground", 5m, true);
            var invoice = CheckoutMarketTests.SaveInvoiceMethod(shop.Visitor, _suffix);
            var service = new CheckoutService();
            service.GetShippingOptionsForAddress(CheckoutMarketTests.NewAddress("Home"));
            Assert.True(service.SubmitAddressForm(true, ground, null, Guid.Empty).IsSuccess);
            return invoice;
        }

        /// <summary>A promotion of a campaign of the market that takes the percentage off the wine.</summary>
        private void WineOff(Shop shop, decimal percentage, string couponCode)
        {
            int campaignId = new Random().Next(1, int.MaxValue);
            Part012.PromotionTests.Execute("insert into Campaign (CampaignId, Name) values (@Campaign, 'Winter'); insert into CampaignMarket (CampaignId, MarketId) values (@Campaign, @Market)",
                new Dictionary<string, object> { { "@Campaign", campaignId }, { "@Market", shop.Visitor.Market.MarketId.Value } });
            Part012.PromotionTests.Promotion(campaignId, "Wine off " + _suffix, 1, percentage, shop.Catalog.VariationCode, couponCode: couponCode);
        }

        /// <summary>The payment step's subtotal, discount, shipping and total.</summary>
        private static string[] PaymentCost()
        {
            var cost = new CheckoutService().GetPaymentCost().PaymentCost;
            return new[] { cost.SubtotalCostString, cost.DiscountAmountString, cost.ShippingCostString, cost.TotalCostString };
        }

        /// <summary>The guest's order, placed through the checkout page's payment step with the invoice option, loaded again.</summary>
        private static PurchaseOrder PlaceGuestOrder(Shop shop, Mediachase.Commerce.Orders.Dto.PaymentMethodDto.PaymentMethodRow invoice)
        {
            Part007.OrderCommandTests.UseGlobalResources();
            int port = Part007.OrderCommandTests.WithApplicationConfiguration(() => ((SmtpSection)ConfigurationManager.GetSection("system.net/mailSettings/smtp")).Network.Port);
            var (_, placeOrder, confirmation) = CheckoutSteps<CheckoutPaymentStep>(invoice);
            using (netDumbster.smtp.SimpleSmtpServer.Start(port))
            {
                string message = PlaceOrder(placeOrder, invoice.SystemKeyword);
                Assert.True(confirmation.Visible, message);
            }
            return OrderContext.Current.GetPurchaseOrders(shop.Visitor.UserId).Single();
        }

        /// <summary>
        /// The wine's page shows $10.00 of $12.50 (20 % off in a campaign of the market); the payment step, the basket's
        /// stored totals, the header's mini basket, the placed order and its payment take 2 x $2.50 off, and the order's form, loaded again, holds the promotion.
        /// </summary>
        [Fact]
        public void AWineInACampaignsPromotionIsChargedThePriceItsPageShowsThroughTheCheckout()
        {
            CheckoutMarketTests.DeleteShippingMethods("en-NZ");
            using (var shop = new Shop(null, "en-NZ"))
            {
                var invoice = PromotionBasket(shop, 20m, null);
                var buy = new BuyModuleService().GetBuyModuleInformation(shop.Catalog.VariationCode, "en-NZ");
                Assert.Equal(new[] { "$12.50", "$10.00" }, new[] { buy.MainPrice, buy.DiscountPrice });

                Assert.Equal(new[] { "$34.00", "$5.00", "$5.00", "$34.00" }, PaymentCost());
                var basket = shop.Cart(Cart.DefaultName).Cart;
                Assert.Equal(new[] { 5m, 34m }, new[] { basket.OrderForms[0].LineItems.Sum(l => l.LineItemDiscountAmount), basket.Total });
                Assert.Equal("$29.00", new MiniCartService().ObtainMiniCartContent().FormattedSubtotal);

                var order = PlaceGuestOrder(shop, invoice);
                Assert.Equal(new[] { 34m, 34m }, new[] { order.Total, order.OrderForms[0].Payments[0].Amount });
                var promotion = ((IOrderForm)order.OrderForms[0]).Promotions.Single();
                Assert.Equal("Wine off " + _suffix + " " + shop.Catalog.VariationCode + " 5", promotion.Name + " " + promotion.Entries.Single().EntryCode + " " + promotion.SavedAmount.ToString("0.##"));
                Assert.True(string.IsNullOrEmpty(promotion.CouponCode));
            }
        }

        /// <summary>
        /// A coupon promotion (10 % off the wine) takes nothing off until its code is entered in the basket's promotion
        /// box: a wrong code is warned about, the right one is not; the next request's payment step takes the coupon
        /// from its cookie, and the placed order charges 2 x $1.25 less and, loaded again, holds the code on its form's promotion.
        /// </summary>
        [Fact]
        public void ACouponPromotionIsTakenOffWithItsRightCodeInTheBasketsPromotionBoxAndAWrongOneIsWarnedAbout()
        {
            CheckoutMarketTests.DeleteShippingMethods("en-NZ");
            using (var shop = new Shop(null, "en-NZ"))
            {
                string code = "WINE" + _suffix;
                var invoice = PromotionBasket(shop, 10m, code);
                Assert.Equal(new[] { "$34.00", "$0.00", "$5.00", "$39.00" }, PaymentCost());

                Assert.Equal("The promotion code is not valid.", new BasketPromotionTests.Promotion().Apply("NO" + _suffix));
                Assert.Null(new BasketPromotionTests.Promotion().Apply(code.ToLowerInvariant()));

                // The next request: the browser sends the coupon cookie; the marketing context starts empty.
                string cookie = SecurityContext.Current.GetCurrentUserComplexKey(MarketingContext.ContextConstants.Coupons);
                HttpContext.Current.Request.Cookies.Set(new HttpCookie(cookie, HttpContext.Current.Response.Cookies[cookie].Value));
                MarketingContext.Current.MarketingProfileContext.Clear();
                Assert.Equal(new[] { "$34.00", "$2.50", "$5.00", "$36.50" }, PaymentCost());

                var order = PlaceGuestOrder(shop, invoice);
                Assert.Equal(new[] { 36.5m, 36.5m }, new[] { order.Total, order.OrderForms[0].Payments[0].Amount });
                Assert.Equal(code, ((IOrderForm)order.OrderForms[0]).Promotions.Single().CouponCode);
            }
        }

        /// <summary>
        /// The company checkout of the wine in the campaign's promotion (20.04 % off: 5.01 of 25.00), one bottle home, the
        /// other with the second wine to the office, both taxed 10 %: the line's 19.99 is shipped 10.00 home and the rest,
        /// 9.99, to the office, whose tax of 1.899 is rounded to 1.90, in the payment step as in the order, so the placed
        /// order, loaded again, its one payment and its mail charge what the payment step showed.
        /// </summary>
        [Fact]
        public void ACompanyOrderOfAPromotedWineSplitOverTwoAddressesGivesEachLineItsShareOfTheSaving()
        {
            CheckoutMarketTests.DeleteShippingMethods("en-AU");
            using (var shop = new Shop("pia" + _suffix, "en-AU"))
            {
                WineOff(shop, 20.04m, null);
                var (contact, invoice, ground, home, office) = CompanyBasket(shop, "pia" + _suffix);
                Guid express = CheckoutMarketTests.AddShippingMethod(shop.Visitor, "Express", 15m, false);
                var deliveries = new[]
                {
                    new DeliveryInfo { ProductId = shop.Catalog.VariationCode, Quantity = 1, AddressId = home, ShippingMethodId = ground },
                    new DeliveryInfo { ProductId = shop.Catalog.VariationCode, Quantity = 1, AddressId = office, ShippingMethodId = express },
                    new DeliveryInfo { ProductId = shop.Catalog.CrossSellCode, Quantity = 1, AddressId = office, ShippingMethodId = express },
                };
                Assert.True(new CheckoutService().SubmitCompanyAddressForm(true, Guid.Empty, deliveries, false, null, office).IsSuccess);
                var step = new CheckoutService().GetPaymentStepInformation("en-AU").Result;
                Assert.Equal(new[] { "Home 1 $10.00 $1.00", "Office 1 $18.99 $1.90" }, step.Items.Select(i => i.ShippingAddressContent + " " + i.SubtotalCost + " " + i.ShipmentTax));
                Assert.Equal("$51.89", step.TotalToPay);

                var mails = new List<string>();
                PlaceCompanyOrder(invoice, false, mails);
                var order = OrderContext.Current.GetPurchaseOrders((Guid)contact.PrimaryKeyId.Value).Single();
                Assert.Equal(new[] { 5.01m, 2.9m, 51.89m, 51.89m }, new[] { order.OrderForms[0].DiscountAmount, order.TaxTotal, order.Total, order.OrderForms[0].Payments.Cast<Payment>().Single().Amount });
                Assert.Equal(new[] { 10m, 18.99m }, order.OrderForms[0].Shipments.Cast<Shipment>().Select(sh => sh.SubTotal));
                Assert.Equal(2, mails.Count(body => body.Contains("total: 51.89 USD")));
            }
        }
    }
}
