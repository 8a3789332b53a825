// Stands in for the CMS host framework: an entity that carries tags.
namespace EPiServer.Common.Tags
{
    public interface ITaggableEntity : ICommunityEntity
    {
        EntityTagCollection EntityTags { get; }
    }
}
