// Stands in for the CMS host framework: the characters URL segments may hold.
using EPiServer.ServiceLocation;

namespace EPiServer.Web
{
    [ServiceConfiguration(ServiceType = typeof(UrlSegmentOptions), Lifecycle = ServiceInstanceScope.Singleton)]
    public class UrlSegmentOptions
    {
        /// <summary>The allowed characters as the body of a regular expression character class.</summary>
        public string ValidCharacters { get; set; } = @"A-Za-z0-9\-_~\.\$";
    }
}
