// Stands in for the CMS host framework: the virtual path providers that serve files to the site.
using System.Collections.Generic;
using System.Configuration;
using System.Web.Hosting;

namespace EPiServer.Web.Hosting
{
    /// <summary>The registered virtual path providers and their settings. This host registers none.</summary>
    public class VirtualPathHandler
    {
        public static VirtualPathHandler Instance { get; } = new VirtualPathHandler();

        public IDictionary<VirtualPathProvider, ProviderSettings> VirtualPathProviders { get; } = new Dictionary<VirtualPathProvider, ProviderSettings>();
    }
}
