// Stands in for the CMS host framework: a comment on an entity.
using System;
using EPiServer.Common.Tags;

namespace EPiServer.Common.Comments
{
    public class Comment : IComment
    {
        private readonly EntityTagCollection _entityTags = new EntityTagCollection();

        /// <summary>
        /// A new comment: approved unless its status is changed before it is added.
        /// </summary>
        public Comment(ICommunityEntity commentedEntity, string header, string body, IAuthor author)
        {
            if (commentedEntity == null)
            {
                throw new ArgumentNullException("commentedEntity");
            }
            CommentedEntity = new EntityReference(commentedEntity);
            Header = header;
            Body = body;
            Author = author;
            Status = EntityStatus.Approved;
            Created = DateTime.Now;
            UniqueID = Guid.NewGuid();
        }

        /// <summary>0 until the comment is added; then the ID the store gave it.</summary>
        public int ID { get; internal set; }

        public Guid UniqueID { get; private set; }

        public EntityReference CommentedEntity { get; private set; }

        public string Header { get; set; }

        public string Body { get; set; }

        public IAuthor Author { get; private set; }

        public DateTime Created { get; internal set; }

        public EntityStatus Status { get; set; }

        public EntityTagCollection EntityTags
        {
            get { return _entityTags; }
        }
    }
}
