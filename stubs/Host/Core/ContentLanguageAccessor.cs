// Stands in for the CMS host framework: the language content is shown in for the current request.
using System.Globalization;
using EPiServer.Globalization;
using EPiServer.ServiceLocation;

namespace EPiServer.Core
{
    [ServiceConfiguration(ServiceType = typeof(IContentLanguageAccessor), Lifecycle = ServiceInstanceScope.Singleton)]
    public class ContentLanguageAccessor : IContentLanguageAccessor
    {
        public CultureInfo Language => ContentLanguage.PreferredCulture;
    }
}
