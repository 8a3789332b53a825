using System;
using System.Collections.Generic;
using System.Linq;
using EPiServer.Commerce.Marketing;
using EPiServer.Commerce.Order;
using Mediachase.Commerce;
using Mediachase.Commerce.Manager.Apps_Code.Order;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Managers;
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

        /// <summary>A saved cart in the default market of 2 wines at 14.00 and a cheese at 11.50, in one shipment.</summary>
        private static Cart CreateCart(CommerceDatabaseHost host, Guid customerId)
        {
            var repository = host.Get<IOrderRepository>();
            var factory = host.Get<IOrderGroupFactory>();
            var cart = repository.Create<ICart>(customerId, Cart.DefaultName);
            cart.MarketId = MarketId.Default;
            cart.Currency = new Currency("USD");
            var form = factory.CreateOrderForm(cart);
            cart.Forms.Add(form);
            var shipment = factory.CreateShipment(cart);
            cart.AddShipment(form, shipment);
            foreach (var item in new[] { Tuple.Create("wine", 2m, 14m), Tuple.Create("cheese", 1m, 11.5m) })
            {
                var lineItem = factory.CreateLineItem(item.Item1, cart);
                lineItem.Quantity = item.Item2;
                lineItem.PlacedPrice = item.Item3;
                cart.AddLineItem(shipment, lineItem);
            }
            repository.Save(cart);
            return (Cart)cart;
        }

        private static PromotionInformation CheeseCoupon(Guid promotion) => new PromotionInformation
        {
            PromotionGuid = promotion, Name = "Cheese coupon", DiscountType = DiscountType.LineItem, RewardType = RewardType.Percentage, CouponCode = "CHEESE10",
            Entries = new List<PromotionInformationEntry> { new PromotionInformationEntry { EntryCode = "cheese", SavedAmount = 1.15m } }
        };

        /// <summary>
        /// A cart with a back-office manual discount and a coupon's line-item promotion on its form is checked out and
        /// placed as the storefront places it: the purchase order, loaded again, holds both with their entries and
        /// saved amounts, and each counts one redemption, the coupon's also for its customer and none for another;
        /// deleted, it counts none.
        /// </summary>
        [Fact]
        public void A_placed_order_keeps_the_promotions_of_its_cart_and_counts_their_redemptions()
        {
            using (var host = new CommerceDatabaseHost("ReadWrite"))
            {
                var repository = host.Get<IOrderRepository>();
                var redemptions = host.Get<PromotionInformationRepository>();
                var coupon = Guid.NewGuid();
                var customer = Guid.NewGuid();
                var cart = CreateCart(host, customer);
                var form = cart.GetFirstForm();
                OrderHelper.AddManualDiscounts(form, "wine", 2.8m, "Loyal customer");
                form.Promotions.Add(CheeseCoupon(coupon));
                repository.Save(cart);
                var manualBefore = redemptions.GetRedemptions(new[] { Guid.Empty }).Sum(r => r.TotalRedemptions);

                OrderGroupWorkflowManager.RunWorkflow(cart, OrderGroupWorkflowManager.CartCheckOutWorkflowName, true,
                    new Dictionary<string, object> { { "IsIgnoreProcessPayment", true }, { "ShouldIgnoreAdjustInventory", true } });
                var placed = cart.SaveAsPurchaseOrder();
                placed.AcceptChanges();

                var promotions = repository.Load<IPurchaseOrder>(placed.OrderGroupId).GetFirstForm().Promotions;
                Assert.Equal(new[] { "Loyal customer", "Cheese coupon" }, promotions.Select(p => p.Name));
                Assert.Equal(new[] { DiscountType.Manual, DiscountType.LineItem }, promotions.Select(p => p.DiscountType).ToArray());
                Assert.Equal(new[] { "wine:2.8", "cheese:1.15" }, promotions.Select(p => p.Entries.Single().EntryCode + ":" + p.Entries.Single().SavedAmount.ToString("0.##")));
                Assert.Equal("CHEESE10", promotions[1].CouponCode);
                Assert.All(promotions, p => Assert.True(p.IsRedeemed));
                Assert.Equal(1, redemptions.GetRedemptions(new[] { coupon }).Single().TotalRedemptions);
                Assert.Equal(1, redemptions.GetRedemptions(new[] { coupon }, customer, null).Single().CustomerRedemptions);
                Assert.Equal(0, redemptions.GetRedemptions(new[] { coupon }, Guid.NewGuid(), null).Single().CustomerRedemptions);
                Assert.Equal(manualBefore + 1, redemptions.GetRedemptions(new[] { Guid.Empty }).Single().TotalRedemptions);

                repository.Delete(((IOrderGroup)placed).OrderLink);
                Assert.Empty(redemptions.GetRedemptions(new[] { coupon }));
            }
        }

        /// <summary>A form's promotions all taken off and the order saved again, none stay stored or counted.</summary>
        [Fact]
        public void Promotions_taken_off_a_saved_form_are_no_longer_stored()
        {
            using (var host = new CommerceDatabaseHost("ReadWrite"))
            {
                var repository = host.Get<IOrderRepository>();
                var coupon = Guid.NewGuid();
                var cart = CreateCart(host, Guid.NewGuid());
                var promotion = CheeseCoupon(coupon);
                promotion.IsRedeemed = true;
                cart.GetFirstForm().Promotions.Add(promotion);
                var orderLink = repository.SaveAsPurchaseOrder(cart);

                var order = repository.Load<IPurchaseOrder>(orderLink.OrderGroupId);
                Assert.Single(order.GetFirstForm().Promotions);
                order.GetFirstForm().Promotions.Clear();
                repository.Save(order);

                Assert.Empty(repository.Load<IPurchaseOrder>(orderLink.OrderGroupId).GetFirstForm().Promotions);
                Assert.Empty(host.Get<PromotionInformationRepository>().GetRedemptions(new[] { coupon }));
            }
        }

        /// <summary>
        /// A return of all of a line's items takes the line's promotion, invalidated as the back office's return dialog
        /// does it; saved with the order, the return form holds it, and it counts no second redemption.
        /// </summary>
        [Fact]
        public void A_return_forms_invalidated_promotions_are_no_redemptions()
        {
            using (var host = new CommerceDatabaseHost("ReadWrite"))
            {
                var repository = host.Get<IOrderRepository>();
                var coupon = Guid.NewGuid();
                var cart = CreateCart(host, Guid.NewGuid());
                var promotion = CheeseCoupon(coupon);
                promotion.IsRedeemed = true;
                cart.GetFirstForm().Promotions.Add(promotion);
                var order = OrderContext.Current.Get<PurchaseOrder>(repository.SaveAsPurchaseOrder(cart).OrderGroupId);

                var returnForm = ReturnExchangeManager.AddNewReturnFormToPurchaseOrder(order);
                ReturnExchangeManager.AddNewReturnLineItemToReturnForm(returnForm, order.OrderForms[0].LineItems.Single(l => l.Code == "cheese"), 1, "Broken");
                host.Get<IReturnOrderService>().InvalidatePromotions(order, returnForm);
                order.AcceptChanges();

                Assert.Equal("Cheese coupon", repository.Load<IPurchaseOrder>(order.OrderGroupId).ReturnForms.Single().Promotions.Single().Name);
                Assert.Equal(1, host.Get<PromotionInformationRepository>().GetRedemptions(new[] { coupon }).Single().TotalRedemptions);
            }
        }
    }
}
