using System.Globalization;
using EPiServer.Core;
using EPiServer.DataAccess;
using EPiServer.DataAnnotations;
using EPiServer.Security;
using EPiServer.ServiceLocation;
using EPiServer.Web;


namespace EPiServer.Commerce.Reporting.Order
{
    /// <summary>
    /// Folder type for reporting content; it may hold only report media files and further reporting
    /// folders.
    /// </summary>
    [ContentType(GUID = "2C0AE158-C7B1-48FE-A989-F455B8E9C592")]
    [AvailableContentTypes(
           Include = new Type[] { typeof(ReportingMediaData), typeof(CommerceReportingFolder) })]
    [AdministrationSettings(CodeOnly = true, GroupName = "reporting")]
    public class CommerceReportingFolder : ContentFolder
    {
        private static readonly Injected<IContentRepository> _contentRepository = default;
        private static readonly Injected<IUrlSegmentGenerator> _urlSegmentGenerator = default;
        private static ContentReference _reportingRoot;
        private static ContentReference _subscriptionReportingRoot;
        internal const string ReportingRootName = "CommerceReportings";
        internal const string SubscriptionReportingName = "SubscriptionReportings";
        // Resolved lazily and cached in a static field; a missing folder is made.
        public static ContentReference ReportingRoot => _reportingRoot ??= GetReportingRoot();

        // Depends on ReportingRoot, and is made under it when missing.
        public static ContentReference SubscriptionReportingRoot =>
            _subscriptionReportingRoot ??= GetSubscriptionReportingRoot(ReportingRoot);

        private static ContentReference GetReportingRoot()
        {
            var reportingSegment = _urlSegmentGenerator.Service.Create(ReportingRootName);
            // Any content at this segment that is not a ContentFolder is treated as absent, and
            // the folder is made.
            return _contentRepository.Service.GetBySegment(ContentReference.RootPage, reportingSegment, CultureInfo.InvariantCulture) is ContentFolder
                folder
                ? folder.ContentLink
                : CreateFolder(ContentReference.RootPage, ReportingRootName);
        }

        private static ContentReference GetSubscriptionReportingRoot(ContentReference parentReference)
        {
            var subscriptionSegment = _urlSegmentGenerator.Service.Create(SubscriptionReportingName);
            return _contentRepository.Service.GetBySegment(parentReference, subscriptionSegment, CultureInfo.InvariantCulture) is ContentFolder
                folder
                ? folder.ContentLink
                : CreateFolder(parentReference, SubscriptionReportingName);
        }

        /// <summary>
        /// Nothing else makes the reporting folders, so a missing one is made on first use.
        /// </summary>
        private static ContentReference CreateFolder(ContentReference parentLink, string name)
        {
            var folder = _contentRepository.Service.GetDefault<CommerceReportingFolder>(parentLink);
            folder.Name = name;
            return _contentRepository.Service.Save(folder, SaveAction.Publish, AccessLevel.NoAccess);
        }
    }
}
