// Stands in for the CMS host framework: finds the MIME type of a file by its extension, as the web server does.
using System.Web;
using EPiServer.ServiceLocation;

namespace EPiServer.Web
{
    [ServiceConfiguration(ServiceType = typeof(IMimeTypeResolver), Lifecycle = ServiceInstanceScope.Singleton)]
    public class MimeTypeResolver : IMimeTypeResolver
    {
        public string GetMimeMapping(string fileName) => MimeMapping.GetMimeMapping(fileName);
    }
}
