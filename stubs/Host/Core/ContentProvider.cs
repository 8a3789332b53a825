// Stands in for the CMS host framework: a source of content mounted under an entry point of the tree.
namespace EPiServer.Core
{
    public abstract class ContentProvider
    {
        /// <summary>The content the provider's items hang under.</summary>
        public virtual ContentReference EntryPoint { get; set; }
    }
}
