// Stands in for the CMS host framework: a source of pages mounted under an entry point.
namespace EPiServer.Core
{
    public abstract class PageProviderBase
    {
        public virtual PageReference EntryPoint { get; set; }
    }
}
