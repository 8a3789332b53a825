using System;
using System.Linq;
using Commerce.Tests.Part010;
using EPiServer;
using EPiServer.Commerce.Marketing;
using EPiServer.Commerce.Marketing.Internal;
using EPiServer.Commerce.Order;
using EPiServer.Commerce.Reporting;
using EPiServer.Commerce.Reporting.Order.Internal;
using EPiServer.Commerce.Reporting.Order.Internal.DataAccess;
using EPiServer.Commerce.Reporting.ScheduledJobs.Internal;
using EPiServer.Core;
using EPiServer.DataAccess;
using EPiServer.Framework.Localization;
using EPiServer.Security;
using Mediachase.Commerce.Orders;
using Mediachase.Data.Provider;
using Xunit;

namespace Commerce.Tests.Part004
{
    /// <summary>
    /// The orders-per-promotion job on the database stand-in: promotions of a running campaign, applied to the forms
    /// of two orders, are counted per promotion into the report table; a disabled promotion is left out. The marketing
    /// statistics of the campaign and a promotion count the same orders. The job answers its language file's text.
    /// </summary>
    [Collection("ServiceLocator")]
    public class OrderPerPromotionReportTests
    {
        [Fact]
        public void The_order_per_promotion_job_counts_the_orders_each_enabled_promotion_was_redeemed_on()
        {
            using (var host = new CommerceDatabaseHost())
            {
                var contents = host.Get<IContentRepository>();
                var campaign = contents.GetDefault<SalesCampaign>(SalesCampaignFolder.CampaignRoot);
                campaign.Name = "Spring " + Guid.NewGuid();
                campaign.IsActive = true;
                campaign.ValidFrom = DateTime.UtcNow.AddDays(-1);
                campaign.ValidUntil = DateTime.UtcNow.AddDays(1);
                var campaignLink = contents.Save(campaign, SaveAction.Publish, AccessLevel.NoAccess);
                PromotionData Promotion(string name, bool active)
                {
                    var promotion = contents.GetDefault<PromotionData>(campaignLink);
                    promotion.Name = name;
                    promotion.IsActive = active;
                    return contents.Get<PromotionData>(contents.Save(promotion, SaveAction.Publish, AccessLevel.NoAccess));
                }
                var shirts = Promotion("Shirts", true);
                var hats = Promotion("Hats", true);
                var off = Promotion("Off", false);

                var orders = host.Get<IOrderRepository>();
                var information = host.Get<PromotionInformationRepository>();
                foreach (var applied in new[] { new[] { shirts, hats, off }, new[] { shirts } })
                {
                    var customerId = Guid.NewGuid();
                    var cart = orders.Create<ICart>(customerId, Cart.DefaultName);
                    cart.Forms.Add(host.Get<IOrderGroupFactory>().CreateOrderForm(cart));
                    var form = orders.Load<ICart>(orders.Save(cart).OrderGroupId).Forms.Single();
                    information.Save(applied.Select(p => new PromotionInformation
                    {
                        PromotionGuid = p.ContentGuid, Name = p.Name, OrderFormId = form.OrderFormId, CustomerId = customerId, IsRedeemed = true,
                        RewardType = RewardType.Money, DiscountType = DiscountType.LineItem, OrderForm = new PromotionInformationOrderForm()
                    }).ToList());
                }

                var options = new ReportingOptions();
                var reporter = new OrderPerPromotionDataReporter(host.Get<IContentLoader>(), new CampaignInfoExtractor(),
                    new OrderPerPromotionDataAccess(options), host.Get<MarketingStatisticRepository>());
                Assert.Equal("The number of orders per promotion was collected.",
                    new CollectOrderPerPromotionReportJob(host.Get<LocalizationService>(), reporter, options).Execute());

                var command = OrderDataHelper.CreateTranDataCommand();
                command.CommandText = "SELECT PromotionGuid, CampaignGuid, NumberOfOrders FROM OrderPerPromotionReportData WHERE CampaignGuid = @CampaignGuid";
                command.CommandType = System.Data.CommandType.Text;
                command.Parameters.Add(new DataParameter("CampaignGuid", contents.Get<SalesCampaign>(campaignLink).ContentGuid));
                var counts = DataService.LoadTable(command).Rows.Cast<System.Data.DataRow>()
                    .ToDictionary(r => new Guid(r["PromotionGuid"].ToString()), r => Convert.ToInt32(r["NumberOfOrders"]));

                Assert.Equal(2, counts.Count);
                Assert.Equal(2, counts[shirts.ContentGuid]);
                Assert.Equal(1, counts[hats.ContentGuid]);

                // The marketing statistics read the same redemptions back: distinct orders of the campaign and of each promotion.
                var statistics = host.Get<MarketingStatisticRepository>();
                Assert.Equal(2, statistics.GetStatistic(campaignLink).OrderCount);
                Assert.Equal(1, statistics.GetStatistic(hats.ContentLink).OrderCount);
            }
        }
    }
}
