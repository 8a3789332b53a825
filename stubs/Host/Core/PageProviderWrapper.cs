// Stands in for the CMS host framework: serves a page provider as a content provider.
using System.Collections.Generic;

namespace EPiServer.Core
{
    public class PageProviderWrapper : ContentProvider
    {
        public PageProviderWrapper(PageProviderBase pageProvider)
        {
            PageProvider = pageProvider;
            EntryPoint = pageProvider.EntryPoint;
            ProviderKey = pageProvider.Name;
        }

        public PageProviderBase PageProvider { get; }

        public override IContent LoadContent(ContentReference contentLink) => PageProvider.LoadPage(new PageReference(contentLink));

        public override IEnumerable<IContent> LoadChildren(ContentReference contentLink) => PageProvider.LoadChildren(new PageReference(contentLink));
    }
}
