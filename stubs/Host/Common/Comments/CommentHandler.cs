// Stands in for the CMS host framework: the comment store, kept in memory, and the queries on it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace EPiServer.Common.Comments
{
    public class CommentHandler
    {
        private static readonly CommentHandler _instance = new CommentHandler();
        private readonly List<Comment> _comments = new List<Comment>();
        private int _lastId;

        public static CommentHandler Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Stores the comment, giving it its ID and creation time, and ties its tags to it.
        /// </summary>
        public virtual IComment AddComment(IComment comment)
        {
            var stored = comment as Comment;
            if (stored == null)
            {
                throw new ArgumentException("Only comments made with the Comment class can be added.", "comment");
            }
            lock (_comments)
            {
                if (stored.ID != 0)
                {
                    throw new ArgumentException("The comment is already added.", "comment");
                }
                stored.ID = ++_lastId;
                stored.Created = DateTime.Now;
                foreach (EntityTag tag in stored.EntityTags)
                {
                    tag.Entity = stored;
                }
                _comments.Add(stored);
            }
            return stored;
        }

        /// <summary>
        /// The comment with the ID, or null.
        /// </summary>
        public virtual IComment GetComment(int id)
        {
            lock (_comments)
            {
                return _comments.FirstOrDefault(c => c.ID == id);
            }
        }

        public virtual void RemoveComment(IComment comment)
        {
            if (comment == null)
            {
                throw new ArgumentNullException("comment");
            }
            lock (_comments)
            {
                _comments.RemoveAll(c => c.ID == comment.ID);
            }
        }

        /// <summary>
        /// All comments that meet the query, in its sort order.
        /// </summary>
        public virtual CommentCollection GetQueryResult(CommentQuery query)
        {
            return new CommentCollection(Run(query).ToList());
        }

        /// <summary>
        /// One page of the result; pages are numbered from 1.
        /// </summary>
        public virtual CommentCollection GetQueryResult(CommentQuery query, int page, int pageSize)
        {
            if (page < 1)
            {
                throw new ArgumentOutOfRangeException("page");
            }
            if (pageSize < 1)
            {
                throw new ArgumentOutOfRangeException("pageSize");
            }
            return new CommentCollection(Run(query).Skip((int)Math.Min(int.MaxValue, (long)(page - 1) * pageSize)).Take(pageSize).ToList());
        }

        private IEnumerable<IComment> Run(CommentQuery query)
        {
            if (query == null)
            {
                throw new ArgumentNullException("query");
            }
            List<IComment> comments;
            lock (_comments)
            {
                comments = _comments.Cast<IComment>().ToList();
            }
            return query.Sort(comments.Where(query.IsMatch));
        }
    }
}
