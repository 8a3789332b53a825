using System;
using System.Collections.Generic;
using System.Linq;
using EPiServer.Commerce.Marketing;
using EPiServer.Commerce.Marketing.Internal;
using EPiServer.Commerce.Order;
using EPiServer.Commerce.Orders;
using EPiServer.Commerce.Reporting.Order.Internal;
using EPiServer.Commerce.Reporting.Order.ReportingModels;
using Mediachase.Commerce.Orders;
using Xunit;

namespace Commerce.Tests.Part004
{
    public class ReportingRulesTests
    {
        [Fact]
        public void Csv_rows_follow_their_headers_and_rows_without_additional_values_still_format()
        {
            var line = new LineItemReportingModel { LineItemId = 1, LineItemCode = "A", OrderGroupId = 7, OrderNumber = "PO7", Currency = "USD", OrderCreated = new DateTime(2026, 1, 2) };
            var subscription = new LineItemSubscriptionReportingModel { LineItemId = 1, CycleMode = PaymentPlanCycle.Months, CycleLength = 1, StartDate = new DateTime(2026, 1, 2), AdditionalValues = new[] { "x" } };

            var row = line.ToString().Split(',');
            Assert.Equal(LineItemReportingModel.GetOrderCSVHeader().Split(',').Length + 1, row.Length);
            Assert.Equal("PO7", row[10]);
            Assert.Equal("", row.Last());
            var subscriptionRow = subscription.ToString().Split(',');
            Assert.Equal(LineItemSubscriptionReportingModel.GetSubscriptionCSVHeader().Split(',').Length + 1, subscriptionRow.Length);
            Assert.Equal("Months", subscriptionRow[15]);
            Assert.Equal("x", subscriptionRow.Last());
        }

        [Fact]
        public void A_promotion_is_reported_as_enabled_only_while_it_and_its_campaign_run()
        {
            var extractor = new CampaignInfoExtractor();
            var now = DateTime.UtcNow;
            var campaign = new SalesCampaign { IsActive = true, ValidFrom = now.AddDays(-10), ValidUntil = now.AddDays(10) };

            Assert.True(extractor.IsCampaignActive(campaign));
            Assert.Equal(CampaignItemStatus.Enabled, extractor.GetEffectiveStatus(new PromotionData { IsActive = true }, campaign));
            Assert.Equal(CampaignItemStatus.Disabled, extractor.GetEffectiveStatus(new PromotionData { IsActive = false }, campaign));
            Assert.Equal(CampaignItemStatus.Pending, extractor.GetEffectiveStatus(new PromotionData { IsActive = true, ValidFrom = now.AddDays(1) }, campaign));
            Assert.Equal(CampaignItemStatus.Expired, extractor.GetEffectiveStatus(new PromotionData { IsActive = true, ValidUntil = now.AddDays(-1) }, campaign));
            campaign.IsActive = false;
            Assert.False(extractor.IsCampaignActive(campaign));
            Assert.Equal(CampaignItemStatus.Disabled, extractor.GetEffectiveStatus(new PromotionData { IsActive = true }, campaign));
        }

        private sealed class ShortPagedSearch : IOrderSearchService
        {
            public int Calls;
            public OrderSearchResults<T> Find<T>(OrderSearchFilter filter) where T : class, IOrderGroup
            {
                Calls++;
                return new OrderSearchResults<T>(Enumerable.Empty<T>(), 5);
            }

            public OrderSearchResults<T> Search<T>(OrderSearchField searchField, string searchValue, int startIndex, int recordsToRetrieve) where T : class, IOrderGroup =>
                throw new NotSupportedException();
        }

        [Fact]
        public void The_order_search_stops_at_an_empty_page_even_when_the_total_says_more()
        {
            var search = new ShortPagedSearch();
            var generator = new DefaultReportingDataGenerator(search, null);

            Assert.Empty(generator.GenerateOrderReportingData(DateTime.UtcNow.AddDays(-1), DateTime.UtcNow).ToList());
            Assert.Equal(1, search.Calls);
        }
    }
}
