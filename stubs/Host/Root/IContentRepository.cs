// Stands in for the CMS host framework: reads and writes content in the content tree.
using EPiServer.Core;
using EPiServer.DataAccess;
using EPiServer.Security;

namespace EPiServer
{
    public interface IContentRepository : IContentLoader
    {
        T GetDefault<T>(ContentReference parentLink) where T : IContentData;

        ContentReference Save(IContent content, SaveAction action, AccessLevel access);

        void Delete(ContentReference contentLink, bool forceDelete, AccessLevel access);
    }
}
