using System.Globalization;
using EPiServer.Core;
using EPiServer.DataAccess;
using EPiServer.Security;
using EPiServer.ServiceLocation;
using EPiServer.Web;

namespace EPiServer.Commerce.Marketing
{
    /// <summary>
    /// The folder of the content tree that holds the sales campaigns.
    /// </summary>
    public class SalesCampaignFolder : ContentFolder
    {
        internal const string CampaignRootName = "SysCampaignRoot";
        private static ContentReference _campaignRoot;

        /// <summary>
        /// Gets the campaign root under the root page; it is made on first use when the tree has none.
        /// </summary>
        public static ContentReference CampaignRoot => _campaignRoot ??= GetOrCreateCampaignRoot();

        private static ContentReference GetOrCreateCampaignRoot()
        {
            var contentRepository = ServiceLocator.Current.GetInstance<IContentRepository>();
            var segment = ServiceLocator.Current.GetInstance<IUrlSegmentGenerator>().Create(CampaignRootName);
            if (contentRepository.GetBySegment(ContentReference.RootPage, segment, CultureInfo.InvariantCulture) is SalesCampaignFolder folder)
            {
                return folder.ContentLink;
            }
            var root = contentRepository.GetDefault<SalesCampaignFolder>(ContentReference.RootPage);
            root.Name = CampaignRootName;
            return contentRepository.Save(root, SaveAction.Publish, AccessLevel.NoAccess);
        }
    }
}
