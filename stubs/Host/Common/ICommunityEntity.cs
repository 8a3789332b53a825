// Stands in for the CMS host framework: an entity that comments, ratings, reports and tags can refer to.
using EPiServer.Data.Entity;

namespace EPiServer.Common
{
    public interface ICommunityEntity : IEntity
    {
        int ID { get; }
    }
}
