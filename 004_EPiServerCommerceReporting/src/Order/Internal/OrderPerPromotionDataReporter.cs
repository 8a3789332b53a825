/*
 * Recomputes order-per-promotion report data one campaign at a time. ReportStatistics walks the
 * sales campaigns directly under the campaign root. For each campaign, it passes the promotion
 * GUIDs and the campaign GUID to OrderPerPromotionDataAccess for an upsert. After all campaigns
 * are done, it clears the marketing statistic cache once.
 */
using EPiServer.Commerce.Marketing;
using EPiServer.Commerce.Marketing.Internal;
using EPiServer.Commerce.Reporting.Order.Internal.DataAccess;
using EPiServer.Core;
using EPiServer.ServiceLocation;
using System.Linq;

namespace EPiServer.Commerce.Reporting.Order.Internal
{
    /// <summary>
    /// A service that compute the number of orders per promotion data and save to the corresponding promotion data table.
    /// </summary>
    [ServiceConfiguration]
    public class OrderPerPromotionDataReporter
    {
        private readonly IContentLoader _contentLoader;
        private readonly CampaignInfoExtractor _campaignInfoExtractor;
        private readonly OrderPerPromotionDataAccess _orderPerPromotionDataAccess;
        private readonly MarketingStatisticRepository _marketingStatisticRepository;

        public OrderPerPromotionDataReporter(IContentLoader contentLoader, CampaignInfoExtractor campaignInfoExtractor, OrderPerPromotionDataAccess orderPerPromotionDataAccess, MarketingStatisticRepository marketingStatisticRepository)
        {
            _contentLoader = contentLoader;
            _campaignInfoExtractor = campaignInfoExtractor;
            _orderPerPromotionDataAccess = orderPerPromotionDataAccess;
            _marketingStatisticRepository = marketingStatisticRepository;
        }

        /// <summary>
        /// Collect and save data
        /// </summary>
        public void ReportStatistics(bool reportForInactive)
        {
            foreach (var campaignItem in _contentLoader.GetChildren<SalesCampaign>(SalesCampaignFolder.CampaignRoot))
            {
                SaveOrderPerPromotionDataData(campaignItem, reportForInactive);
            }

            // Cleared once after every campaign has been processed, not once per campaign.
            _marketingStatisticRepository.ClearCache();
        }

        public void SaveOrderPerPromotionDataData(SalesCampaign salesCampaign, bool reportForInactive)
        {
            // When reportForInactive is false, an inactive campaign is skipped entirely, and none
            // of its promotions' data is updated.
            if (!reportForInactive && !_campaignInfoExtractor.IsCampaignActive(salesCampaign))
            {
                return;
            }

            var promotions = _contentLoader.GetChildren<PromotionData>(salesCampaign.ContentLink);
            // Deferred query, enumerated only when UpdateReportData builds its GUID table.
            // Promotions whose effective status is not Enabled are left out unless
            // reportForInactive is true. If none remain, the upsert still runs with an empty
            // table.
            var promotionGuids = promotions
                .Where(x => reportForInactive || _campaignInfoExtractor.GetEffectiveStatus(x, salesCampaign) == CampaignItemStatus.Enabled)
                .Select(x => x.ContentGuid);

            _orderPerPromotionDataAccess.UpdateReportData(promotionGuids, salesCampaign.ContentGuid);
        }
    }
}
