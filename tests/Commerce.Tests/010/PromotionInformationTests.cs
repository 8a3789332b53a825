using System;
using System.Collections.Generic;
using System.Linq;
using EPiServer.Commerce.Marketing;
using EPiServer.Commerce.Order;
using Mediachase.Commerce.Orders;
using Xunit;

namespace Commerce.Tests.Part010
{
    /// <summary>The promotions applied to order forms, saved and read back with their redemption counts through the repository.</summary>
    [Collection("ServiceLocator")]
    public class PromotionInformationTests
    {
        private static PromotionInformation Applied(Guid promotion, int orderFormId, Guid customerId)
        {
            return new PromotionInformation
            {
                PromotionGuid = promotion,
                Name = "Two off shirts",
                OrderFormId = orderFormId,
                CustomerId = customerId,
                IsRedeemed = true,
                RewardType = RewardType.Money,
                DiscountType = DiscountType.LineItem,
                Entries = new List<PromotionInformationEntry> { new PromotionInformationEntry { EntryCode = "shirt", SavedAmount = 2m } },
                OrderForm = new PromotionInformationOrderForm()
            };
        }

        [Fact]
        public void Promotions_saved_for_an_order_form_are_loaded_with_it_and_counted_as_redemptions()
        {
            using (var host = new CommerceDatabaseHost())
            {
                var orders = host.Get<IOrderRepository>();
                var customerId = Guid.NewGuid();
                var cart = orders.Create<ICart>(customerId, Cart.DefaultName);
                cart.Forms.Add(host.Get<IOrderGroupFactory>().CreateOrderForm(cart));
                var form = orders.Load<ICart>(orders.Save(cart).OrderGroupId).Forms.Single();

                var repository = host.Get<PromotionInformationRepository>();
                var promotion = Guid.NewGuid();
                repository.Save(new[] { Applied(promotion, form.OrderFormId, customerId) });
                repository.Save(new[] { Applied(promotion, form.OrderFormId, customerId), Applied(promotion, form.OrderFormId + 100000, Guid.NewGuid()) });

                var loaded = repository.Load(form).Single();
                Assert.Equal(promotion, loaded.PromotionGuid);
                Assert.Equal(DiscountType.LineItem, loaded.DiscountType);
                Assert.Equal(2m, loaded.Entries.Single(e => e.EntryCode == "shirt").SavedAmount);

                Assert.Equal(2, repository.GetRedemptions(new[] { promotion }).Single().TotalRedemptions);
                var others = repository.GetRedemptions(new[] { promotion }, customerId, form.OrderFormId).Single();
                Assert.Equal(1, others.TotalRedemptions);
                Assert.Equal(0, others.CustomerRedemptions);
                Assert.Empty(repository.GetRedemptions(new[] { Guid.NewGuid() }));

                repository.Delete(form.OrderFormId);
                Assert.Empty(repository.Load(form));
                Assert.Equal(1, repository.GetRedemptions(new[] { promotion }).Single().TotalRedemptions);
            }
        }
    }
}
