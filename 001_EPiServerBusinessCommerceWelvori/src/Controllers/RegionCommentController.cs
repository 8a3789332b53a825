/*
 * Loads the reviews for a catalog node that are tagged for a given market, shortens their HTML
 * body, and attaches a product page link to each. Comments are queried by the node's tag and
 * ordered by creation time, fetched without a count cap, then filtered by the market tag and cut
 * to the limit, which is three by default.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using EPiServer.Business.Commerce.Welvoria.Helpers;
using EPiServer.Business.Commerce.Welvoria.Objects;
using EPiServer.Business.Commerce.Extensions;
using EPiServer.Common.Comments;
using EPiServer.Common.Queries;
using EPiServer.Common.Tags;

namespace EPiServer.Business.Commerce.Welvoria.Controllers
{
    public class RegionCommentController
    {
        private const int CommentLimit = 3;
        private const int CommentLengthLimit = 150;
        private EPiServer.Common.Comments.CommentHandler _commentHandler;
        private ReviewHelper _reviewHelper;

        public RegionCommentController(EPiServer.Common.Comments.CommentHandler commentHandler, ReviewHelper reviewHelper)
        {
            _commentHandler = commentHandler;
            _reviewHelper = reviewHelper;
        }

        public RegionCommentController() : this(CommentHandler.Instance, new ReviewHelper())
        {
        }

        public ProductReviewResult GetComments(int catalogNodeId, string marketId)
        {
            return GetComments(catalogNodeId, marketId, CommentLimit);
        }

        public virtual ProductReviewResult GetComments(int catalogNodeId, string marketId, int limit)
        {
            var result = new ProductReviewResult();

            // A non-positive node id means there is nothing to show: the result reports success
            // with an empty list, and no query runs.
            if (catalogNodeId <= 0)
            {
		        result.IsSuccess = true;
		        result.Items = new List<ProductReview>();
                return result;
            }

            // int.MaxValue is passed so that the market filter in AddData is applied before the
            // limit cuts the list.
            var comments = new CommentController(_commentHandler).GetLatestReviews(CreateCommentQuery(catalogNodeId), int.MaxValue, catalogNodeId, marketId);
            
            result.IsSuccess = AddData(catalogNodeId, comments, limit, marketId, result);
            return result;
        }

        public virtual CommentQuery CreateCommentQuery(int catalogNodeId)
        {
            // The query matches comments whose tags include the catalog node tag name and orders
            // them by creation date, oldest first.
            CommentQuery query = new CommentQuery();

            query.Created = new DateTimeCriterion();
            query.OrderBy.Add(new CriterionSortOrder(query.Created, EPiServer.Common.Sorting.SortingDirection.Ascending));
            TagCriterion tags = new TagCriterion();
            tags.Name = new StringCriterion();
            tags.Name.Includes = new StringInCriterion();
            tags.Name.Includes.Values.Add(new CatalogNodeTag(catalogNodeId).Name);
            EntityTagCriterion tagCriterion = new EntityTagCriterion();
            tagCriterion.Tag = tags;
            query.Tags = new TagCollectionCriterion();
            query.Tags.Containing = new MultipleEntityTagCriterion();
            query.Tags.Containing.AddTag(tagCriterion);

            return query;
        }

        /// <summary>
        /// Returns false only when comments is null; an empty collection returns true and leaves
        /// result.Items unassigned. For example, with limit 3 and five comments of which four carry
        /// the market tag, the first three of those four, in the order returned, become reviews.
        /// </summary>
        private bool AddData(int catalogNodeId, Collection<IComment> comments, int limit, string marketId, ProductReviewResult result)
        {
            if (comments == null || comments.Count <= 0) return comments != null;

            string marketTagName = (new MarketTag(marketId)).Name;
            var latestComments = comments.Where(c => c.EntityTags.ContainsTag(marketTagName)).Take(limit);
            var reviews = latestComments.Select(item => new ProductReview(item.ToSerializable()){ProductPageLink = _reviewHelper.GetProductPageLink(item)}).ToList();
            // Shortening runs after the reviews are built, so it applies only to the items that
            // were kept.
            reviews.ForEach(c => c.HtmlBody = c.HtmlBody.ToShorten(CommentLengthLimit, false));

            result.Items = reviews;
            return true;
        }
    }
}
