// Stands in for the CMS host framework: a source of content mounted under an entry point of the tree.
using System.Collections.Generic;
using System.Linq;

namespace EPiServer.Core
{
    public abstract class ContentProvider
    {
        /// <summary>The content the provider's items hang under.</summary>
        public virtual ContentReference EntryPoint { get; set; }

        /// <summary>The name the provider is mounted under, which the links of its items carry as their provider name.</summary>
        public virtual string ProviderKey { get; set; }

        /// <summary>The item of the link; null when there is none.</summary>
        public virtual IContent LoadContent(ContentReference contentLink) => null;

        /// <summary>The children of the item of the link, in their order.</summary>
        public virtual IEnumerable<IContent> LoadChildren(ContentReference contentLink) => Enumerable.Empty<IContent>();
    }
}
