using System;
using EPiServer.ServiceLocation;

namespace EPiServer.Commerce.Marketing.Internal
{
    /// <summary>
    /// Works out whether campaigns and their promotions run now.
    /// </summary>
    [ServiceConfiguration(Lifecycle = ServiceInstanceScope.Singleton)]
    public class CampaignInfoExtractor
    {
        /// <summary>
        /// A campaign is active when it is switched on and now lies in its date range.
        /// </summary>
        public virtual bool IsCampaignActive(SalesCampaign campaign)
        {
            return GetStatus(campaign.IsActive, campaign.ValidFrom, campaign.ValidUntil) == CampaignItemStatus.Enabled;
        }

        /// <summary>
        /// The status of a promotion in its campaign: both must be switched on, and now must lie in the campaign's
        /// dates narrowed by the promotion's own.
        /// </summary>
        public virtual CampaignItemStatus GetEffectiveStatus(PromotionData promotion, SalesCampaign campaign)
        {
            var from = promotion.ValidFrom.HasValue && promotion.ValidFrom.Value > campaign.ValidFrom ? promotion.ValidFrom.Value : campaign.ValidFrom;
            var until = promotion.ValidUntil.HasValue && promotion.ValidUntil.Value < campaign.ValidUntil ? promotion.ValidUntil.Value : campaign.ValidUntil;
            return GetStatus(campaign.IsActive && promotion.IsActive, from, until);
        }

        private static CampaignItemStatus GetStatus(bool isActive, DateTime from, DateTime until)
        {
            var now = DateTime.UtcNow;
            if (!isActive)
            {
                return CampaignItemStatus.Disabled;
            }
            if (now < from.ToUniversalTime())
            {
                return CampaignItemStatus.Pending;
            }
            return now > until.ToUniversalTime() ? CampaignItemStatus.Expired : CampaignItemStatus.Enabled;
        }
    }
}
