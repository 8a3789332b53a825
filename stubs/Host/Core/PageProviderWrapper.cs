// Stands in for the CMS host framework: serves a page provider as a content provider.
namespace EPiServer.Core
{
    public class PageProviderWrapper : ContentProvider
    {
        public PageProviderWrapper(PageProviderBase pageProvider)
        {
            PageProvider = pageProvider;
            EntryPoint = pageProvider.EntryPoint;
        }

        public PageProviderBase PageProvider { get; }
    }
}
