// Stands in for the CMS host framework: gives the URL of content.
using EPiServer.Core;

namespace EPiServer.Web.Routing
{
    public interface IUrlResolver
    {
        string GetUrl(ContentReference contentLink, string language, VirtualPathArguments virtualPathArguments);
    }
}
