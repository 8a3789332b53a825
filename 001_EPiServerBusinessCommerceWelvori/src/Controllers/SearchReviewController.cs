/*
 * Runs a keyword search over approved comments and returns one page of them as product reviews.
 * The keyword is matched separately against the comment body, the author name and the header,
 * using a LIKE pattern with wildcards at both ends. The three result sets are unioned and counted,
 * then paged with Skip/Take. Each comment on the page becomes a ProductReview with a product page
 * link from ReviewHelper and a shortened body. A query that throws ApplicationException is logged
 * and treated as empty, so the other two fields still contribute.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EPiServer.Business.Commerce.Welvoria.Helpers;
using EPiServer.Business.Commerce.Welvoria.Objects;
using EPiServer.Business.Commerce.Extensions;
using EPiServer.Common.Comments;
using EPiServer.Common.Queries;
using log4net;
using ICriterion = EPiServer.Common.Queries.ICriterion;
using EPiServer.Common;
using System.Text;
using System.Globalization;
using EPiServer.Data.Entity;

namespace EPiServer.Business.Commerce.Welvoria.Controllers
{
    public class SearchReviewController
    {
        /// <summary>
        /// Maximum length passed to ToShorten for each review body placed in the search results.
        /// </summary>
        private const int CommentLengthLimit = 150;
        private static readonly ILog _log = LogManager.GetLogger(typeof(SearchReviewController));
        private EPiServer.Common.Queries.QueryHandler _queryHandler;
        private EPiServer.Common.Comments.CommentHandler _commentHandler;        
        private ReviewHelper _reviewHelper;
        /// <summary>
        /// Turns each matched IComment into the serializable Comment that ProductReview wraps; the
        /// parameterless constructors use the ToSerializable extension.
        /// </summary>
        private Func<IComment, global::EPiServer.Business.Commerce.Services.Comment> _toSerializable;

        /// <summary>
        /// Initializes a new instance of the <see cref="SearchReviewController"/> class.
        /// </summary>
        public SearchReviewController() : this(QueryHandler.Instance, CommentHandler.Instance, new ReviewHelper(), 
            comment => comment.ToSerializable())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SearchReviewController"/> class.
        /// </summary>        
        public SearchReviewController(ReviewHelper reviewHelper) : this(QueryHandler.Instance, CommentHandler.Instance, reviewHelper,
            comment => comment.ToSerializable())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SearchReviewController"/> class.
        /// </summary>
        /// <param name="queryHandler">The query handler.</param>
        /// <param name="commentHandler">The comment handler.</param>
        /// <param name="reviewHelper">The review helper.</param>
        /// <param name="toSerializable">Converts a comment to its serializable form.</param>
        public SearchReviewController(QueryHandler queryHandler, CommentHandler commentHandler, ReviewHelper reviewHelper, Func<IComment, global::EPiServer.Business.Commerce.Services.Comment> toSerializable)
        {
            _queryHandler = queryHandler;
            _commentHandler = commentHandler;            
            _reviewHelper = reviewHelper;
            _toSerializable = toSerializable;
        }
        
        /// <summary>
        /// Searches the specified starting record.
        /// </summary>
        /// <param name="startingRecord">The starting record.</param>
        /// <param name="recordsToRetrieve">The records to retrieve.</param>
        /// <param name="keyword">Search Keyword</param>
        /// <returns></returns>
        public virtual ProductReviewSearchResult Search(int startingRecord, int recordsToRetrieve, string keyword)
        {
            // startingRecord is a zero-based offset into the unioned matches, so 0 means the first
            // match.
            if (startingRecord < 0)
            {
                throw new ArgumentOutOfRangeException("startingRecord", "Starting record can not be negative");
            }
            if (recordsToRetrieve <= 0)
            {
                throw new ArgumentOutOfRangeException("recordsToRetrieve", "Number of record to retrieve must be positive");
            }
            // IsSuccess is set up front and never changed here, so an empty keyword still returns
            // success with no items.
            var response = new ProductReviewSearchResult()
                       {
                           IsSuccess = true,
                           Items = new List<ProductReview>()
                       };

            // Stays 0 when the keyword is null or empty, because no query runs in that case.
            var totalItems = 0;
            if (!string.IsNullOrEmpty(keyword))
            {
                // totalItems counts every match, not just this page; e.g. 23 matches with
                // startingRecord 20 and recordsToRetrieve 10 give 3 items and TotalCount 23.
                var comments = SearchComments(keyword, startingRecord, recordsToRetrieve, out totalItems);
                if (comments != null && totalItems > 0)
                {
                    // ToList builds the page once, so the link lookup runs once per item and
                    // ForEach can edit the same objects that go into the response.
                    var items = comments.Select(item => new ProductReview(_toSerializable(item))
                    {
                        ProductPageLink = _reviewHelper.GetProductPageLink(item)
                    }).ToList();

                    // Only the displayed body is shortened; the product link was already taken
                    // from the original comment.
                    items.ForEach(c => c.Body = c.Body.ToShorten(CommentLengthLimit, false));
                    response.Items = items;
                }
            }
            response.TotalCount = totalItems;
            return response;
        }

        /// <summary>
        /// The lazy union is enumerated once by Count for the total and again by Skip/Take for the
        /// page.
        /// </summary>
        private IEnumerable<IComment> SearchComments(string keyword, int startingRecord, int recordsToRetrieve, out int totalItems)
        {
            var comments = GetAllComments(keyword);
            totalItems = comments.Count();
            return comments.Skip(startingRecord).Take(recordsToRetrieve);
        }

        /// <summary>
        /// Union drops duplicates using IComment's default equality, so a comment matching in
        /// several fields should appear once. Results are ordered body matches first, then author,
        /// then header.
        /// </summary>
        private IEnumerable<IComment> GetAllComments(string keyword)
        {
            var comments = SearchCommentByBody(keyword);

            comments = comments.Union(SearchCommentByAuthor(keyword));
            comments = comments.Union(SearchCommentByHeader(keyword));            
            
            return comments;
        }

        private IEnumerable<IComment> SearchCommentByBody(string keyword)
        {
            try
            {
                // Matches the keyword anywhere in the body, through the wildcard criterion, and
                // restricts results to approved comments.
                var query = new CommentQuery
                {
                    Body = new StringCriterion { Includes = new CustomWildcardStringInCriterion() },
                    Status = new EntityStatusCriterion { Value = EntityStatus.Approved }
                };
                query.Body.Includes.Values.Add(keyword);
                // Drops any cached result for an identical query before running it, so each search
                // reads current data.
                _queryHandler.RemoveQueryResultCache(query);
                return _commentHandler.GetQueryResult(query);
            }
            catch (ApplicationException ex)
            {
                _log.Error(String.Format(CultureInfo.CurrentUICulture, "Error when searching comment body, keyword was '{0}'", keyword), ex);
                // Returning an empty list instead of rethrowing lets the union go on with the
                // other fields.
                return new List<IComment>();
            }
        }

        private IEnumerable<IComment> SearchCommentByHeader(string keyword)
        {
            try
            {
                var query = new CommentQuery
                {
                    Header = new StringCriterion { Includes = new CustomWildcardStringInCriterion() },
                    Status = new EntityStatusCriterion { Value = EntityStatus.Approved }
                };
                query.Header.Includes.Values.Add(keyword);
                _queryHandler.RemoveQueryResultCache(query);
                return _commentHandler.GetQueryResult(query);
            }
            catch (ApplicationException ex)
            {
                _log.Error(String.Format(CultureInfo.CurrentUICulture, "Error when searching comment header, keyword was '{0}'", keyword), ex);
                return new List<IComment>();
            }
        }

        private IEnumerable<IComment> SearchCommentByAuthor(string keyword)
        {
            try
            {
                // Author matching targets the author's name; the status filter is added after the
                // name value, giving the same approved-only rule as the other two searches.
                CommentQuery query = new CommentQuery();
                query.Author = new AuthorCriterion()
                {
                    Name = new StringCriterion() { Includes = new CustomWildcardStringInCriterion() }
                };
                query.Author.Name.Includes.Values.Add(keyword);
                query.Status = new EntityStatusCriterion { Value = EntityStatus.Approved };
                _queryHandler.RemoveQueryResultCache(query);
                return _commentHandler.GetQueryResult(query);
            }
            catch (ApplicationException ex)
            {
                _log.Error(String.Format(CultureInfo.CurrentUICulture, "Error when searching comment author, keyword was '{0}'", keyword), ex);
                return new List<IComment>();
            }
        }
    }

    /// <summary>
    /// String criterion that renders its values as LIKE tests joined by OR, with wildcards on both
    /// ends by default.
    /// </summary>
    public class CustomWildcardStringInCriterion : StringInCriterion
    {
        public CustomWildcardStringInCriterion() { WildcardType = WildCardType.Both; }

        /// <summary>
        /// Ignores propertyName and uses ParentQuery.AssignedPropertyPath instead. With values
        /// "red" and "blue" on path P, the result is "(P LIKE '%red%' OR P LIKE '%blue%')". Null or
        /// empty Values gives an empty string.
        /// </summary>
        public override string GetQuery(string propertyName)
        {
            StringBuilder result = new StringBuilder();
            if (this.Values == null || this.Values.Count == 0)
                return string.Empty;
            else
            {
                string propName = this.ParentQuery.AssignedPropertyPath;

                result.Append("(");
                foreach (string val in this.Values)
                {
                    // A length above 1 means a term already follows the opening "(", so " OR " is
                    // placed only between terms.
                    if (result.Length > 1)
                        result.AppendFormat(" {0} ", "OR");

                    result.AppendFormat("{0} LIKE {1}", propName, FormatValue(val));
                }
                result.Append(")");
            }

            return result.ToString();
        }

        protected override string FormatValue(string val)
        {
            // Single quotes are doubled after wildcards are added, so O'Neil becomes '%O''Neil%'
            // and stays inside the SQL literal.
            return String.Format(CultureInfo.InvariantCulture, "'{0}'", (this.GetWildcardValue(val, this.WildcardType)).Replace("'", "''"));
        }

        /// <summary>
        /// None returns the value unchanged, Prefix adds a leading %, Suffix a trailing %, and Both
        /// adds both, so "shoe" becomes "%shoe%".
        /// </summary>
        protected virtual string GetWildcardValue(string value, WildCardType wildcardType)
        {
            if (wildcardType == WildCardType.None)
                return value;

            StringBuilder val = new StringBuilder();
            if (wildcardType == WildCardType.Both || wildcardType == WildCardType.Prefix)
                val.Append("%");

            val.Append(value);

            if (wildcardType == WildCardType.Suffix || wildcardType == WildCardType.Both)
                val.Append("%");
            return val.ToString();
        }

        /// <summary>
        /// Kept in the base class parameter store under "WildCardType" rather than in a field of
        /// this class.
        /// </summary>
        public WildCardType WildcardType
        {
            get { return GetParameterValue<WildCardType>("WildCardType"); }
            set { SetParameterValue<WildCardType>("WildCardType", value); }
        }
    }
}
