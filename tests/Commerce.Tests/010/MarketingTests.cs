using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Commerce.Tests.Part015;
using Mediachase.Commerce.Marketing.Managers;
using Xunit;

#pragma warning disable 618 // the legacy promotion system is marked obsolete
namespace Commerce.Tests.Part010
{
    /// <summary>Campaigns and promotions of the legacy promotion system, kept through their managers on the database stand-in.</summary>
    [Collection("ServiceLocator")]
    public class MarketingTests
    {
        [Fact]
        public void A_campaign_is_saved_listed_by_market_with_its_promotions_used_and_deleted()
        {
            using (new CommerceDatabaseHost())
            {
                int campaignId = new Random().Next(1, int.MaxValue);
                var market = "C" + (campaignId % 1000000).ToString("x");
                var dto = CampaignManager.GetCampaignDto();
                dto.Campaign.Rows.Add(campaignId, "Summer");
                CampaignManager.SaveCampaign(dto);
                var stored = CampaignManager.GetCampaignDto(campaignId);
                Assert.Equal("Summer", stored.Campaign.Rows[0]["Name"]);
                stored.Campaign.Rows[0]["Name"] = "Summer sale";
                CampaignManager.SaveCampaign(stored);
                Assert.Equal("Summer sale", CampaignManager.GetCampaignDto(campaignId).Campaign.Rows[0]["Name"]);

                // The campaign runs in a market, with a promotion used twice by one customer and once by another.
                int promotionId;
                using (var connection = new SqlConnection(DatabaseHost.ConnectionString))
                {
                    connection.Open();
                    var command = new SqlCommand(
                        "insert into CampaignMarket (CampaignId, MarketId) values (@Campaign, @Market); " +
                        "insert into Promotion (Name, CampaignId) values ('Two for one', @Campaign); declare @p int; set @p = scope_identity(); " +
                        "insert into PromotionUsage (PromotionId, CustomerId, OrderGroupId) values (@p, @A, 1); " +
                        "insert into PromotionUsage (PromotionId, CustomerId, OrderGroupId) values (@p, @A, 2); " +
                        "insert into PromotionUsage (PromotionId, CustomerId, OrderGroupId) values (@p, @B, 3); select @p", connection);
                    command.Parameters.AddWithValue("@Campaign", campaignId);
                    command.Parameters.AddWithValue("@Market", market);
                    command.Parameters.AddWithValue("@A", Guid.NewGuid());
                    command.Parameters.AddWithValue("@B", Guid.NewGuid());
                    promotionId = Convert.ToInt32(command.ExecuteScalar());
                }

                Assert.Equal(campaignId, CampaignManager.GetCampaignDto(market).Campaign.Rows.Cast<DataRow>().Single()["CampaignId"]);
                Assert.Empty(CampaignManager.GetCampaignDto(market + "X").Campaign.Rows);
                Assert.Contains(PromotionManager.GetPromotionDto().Promotion.Rows.Cast<DataRow>(), r => (int)r["PromotionId"] == promotionId);
                var usage = PromotionManager.GetPromotionUsageStatistics().Rows.Cast<DataRow>().Single(r => Convert.ToInt32(r["PromotionId"]) == promotionId);
                Assert.Equal(3, Convert.ToInt32(usage["TotalUsed"]));
                Assert.Equal(2, Convert.ToInt32(usage["CustomersUsed"]));

                stored = CampaignManager.GetCampaignDto(campaignId);
                stored.Campaign.Rows[0].Delete();
                CampaignManager.SaveCampaign(stored);
                Assert.Empty(CampaignManager.GetCampaignDto(campaignId).Campaign.Rows);
                Assert.Empty(CampaignManager.GetCampaignDto(market).Campaign.Rows);
            }
        }
    }
}
