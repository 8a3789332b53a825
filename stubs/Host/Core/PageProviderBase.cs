// Stands in for the CMS host framework: a source of pages mounted under an entry point.
using System.Collections.Generic;
using System.Linq;

namespace EPiServer.Core
{
    public abstract class PageProviderBase
    {
        public virtual PageReference EntryPoint { get; set; }

        /// <summary>The name the provider is mounted under, which the links of its pages carry as their provider name.</summary>
        public virtual string Name { get; set; }

        /// <summary>The page of the link; null when there is none.</summary>
        public virtual PageData LoadPage(PageReference pageLink) => null;

        /// <summary>The children of the page of the link (of the entry point, the provider's top pages), in their order.</summary>
        public virtual IEnumerable<PageData> LoadChildren(PageReference pageLink) => Enumerable.Empty<PageData>();
    }
}
