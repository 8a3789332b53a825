/*
 * Gets the latest product reviews for a catalog node and market by merging approved comments with
 * the pending ones the current user may see. The query is cloned before the approved lookup sets
 * its status, so each search carries its own criteria. Both queries are registered with
 * CommentQueryCacheController. The merged list is sorted newest first and cut to the requested
 * size.
 */
using EPiServer.Business.Commerce.Welvoria.Helpers;
using EPiServer.Common;
using EPiServer.Common.Comments;
using EPiServer.Common.Queries;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;

namespace EPiServer.Business.Commerce.Welvoria.Controllers
{
    public class CommentController
    {
        private RoleHelper _roleHelper;
        private CommentHandler _commentHandler;

        public CommentController(RoleHelper roleHelper, CommentHandler commentHandler)
        {
            _roleHelper = roleHelper;
            _commentHandler = commentHandler;
        }

        public CommentController(CommentHandler commentHandler) : this(new RoleHelper(), commentHandler)
        {
        }

        /// <summary>
        /// Overwrites Status on the passed query itself; GetQueryResult gets 1 and maxNumberOfItem
        /// as its paging arguments.
        /// </summary>
        private CommentCollection GetLatestApprovedReviews(CommentQuery query, int maxNumberOfItem, int catalogNodeId, string marketId)
        {
            query.Status = new EntityStatusCriterion() { Value = EntityStatus.Approved };

            // Get result
            var result = _commentHandler.GetQueryResult(query, 1, maxNumberOfItem);

            // Add to query cache
            CommentQueryCacheController.Instance.AddApprovedQuery(query, catalogNodeId, marketId);

            return result;
        }

        private CommentCollection GetLatestPendingReviewsByUser(CommentQuery query, int maxNumberOfItem, int catalogNodeId, string marketId)
        {
            // Anonymous visitors get an empty collection, and nothing is added to the cache.
            if (_roleHelper.IsCurrentUserAuthenticated)
            {
                // Update some information for the pending query
                query.Status = new EntityStatusCriterion { Value = EntityStatus.Pending };
                // Admins see every pending review; other users see only reviews whose author email
                // matches their own, or an empty email when there is no current user.
                if (!_roleHelper.IsAdmin())
                {
                    query.Author = new AuthorCriterion
                    {
                        Email = new StringCriterion { Value = _roleHelper.CurrentUser == null ? string.Empty : _roleHelper.CurrentUser.EMail }
                    };
                }

                // Get result
                var result = _commentHandler.GetQueryResult(query, 1, maxNumberOfItem);

                // Add to query cache
                var uniqueId = _roleHelper.CurrentUser == null ? string.Empty : _roleHelper.CurrentUser.EMail;
                // Registered under the user's email, or an empty key without a current user,
                // together with the admin flag.
                CommentQueryCacheController.Instance.AddPendingQuery(uniqueId, query, _roleHelper.IsAdmin(), catalogNodeId, marketId);

                return result;
            }

            return new CommentCollection();
        }

        /// <summary>
        /// Example: with maxNumberOfItem 5, five approved and two pending reviews merge to seven,
        /// Union drops equal items, and the five newest by Created remain. The clone has to be
        /// taken before the approved lookup, because that lookup sets Status on the query in place.
        /// </summary>
        public virtual Collection<IComment> GetLatestReviews(CommentQuery query, int maxNumberOfItem, int catalogNodeId, string marketId)
        {
            if (query == null)
            {
                throw new ArgumentNullException("query", "Comment query cannot be null");
            }

            // Prepare for getting pending reviews by user
            var pendingQuery = DeepClone(query);

            // Get approved reviews
            var approvedComments = GetLatestApprovedReviews(query, maxNumberOfItem, catalogNodeId, marketId);

            // Get pending reviews that related to user
            var pendingCommentsByUser = GetLatestPendingReviewsByUser(pendingQuery, maxNumberOfItem, catalogNodeId, marketId);

            // Merge approved and pending comments into hot comment list
            var hotList = approvedComments.Union(pendingCommentsByUser)
                                          .OrderByDescending(a => a.Created)
                                          .Take(maxNumberOfItem)
                                          .ToList();

            return new Collection<IComment>(hotList);
        }

        /// <summary>
        /// Copies by serializing to memory and reading back, so T must be serializable and the copy
        /// is a separate object graph.
        /// </summary>
        private static T DeepClone<T>(T obj)
        {
            using (var ms = new MemoryStream())
            {
                var formatter = new BinaryFormatter();
                formatter.Serialize(ms, obj);
                ms.Position = 0;

                return (T)formatter.Deserialize(ms);
            }
        }
    }
}
