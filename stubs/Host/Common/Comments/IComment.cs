// Stands in for the CMS host framework: a comment on an entity.
using System;
using EPiServer.Common.Reporting;
using EPiServer.Common.Tags;

namespace EPiServer.Common.Comments
{
    public interface IComment : IReportableEntity, ITaggableEntity
    {
        /// <summary>The entity the comment is about.</summary>
        EntityReference CommentedEntity { get; }

        string Header { get; }

        string Body { get; }

        IAuthor Author { get; }

        DateTime Created { get; }

        EntityStatus Status { get; }
    }
}
