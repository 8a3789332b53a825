// Stands in for the CMS host framework: a tag put on an entity by an author.
using EPiServer.Common.Tags;

namespace EPiServer.Common
{
    public class EntityTag
    {
        /// <param name="tag">The tag.</param>
        /// <param name="entity">The tagged entity; null while the entity is not stored yet.</param>
        /// <param name="author">Who put the tag on.</param>
        public EntityTag(Tag tag, ITaggableEntity entity, IAuthor author)
        {
            Tag = tag;
            Entity = entity;
            Author = author;
        }

        public Tag Tag { get; private set; }

        public ITaggableEntity Entity { get; internal set; }

        public IAuthor Author { get; private set; }
    }
}
