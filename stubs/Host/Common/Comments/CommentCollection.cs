// Stands in for the CMS host framework: a list of comments, as a query returns it.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace EPiServer.Common.Comments
{
    public class CommentCollection : Collection<IComment>
    {
        public CommentCollection()
        {
        }

        public CommentCollection(IList<IComment> comments) : base(comments)
        {
        }
    }
}
