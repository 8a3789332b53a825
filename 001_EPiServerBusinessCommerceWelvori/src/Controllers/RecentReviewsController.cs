/*
 * Serves product reviews and the actions around them. For a product page it reads the catalog
 * entry's comments, sorts them newest first and keeps at most one expert review and two customer
 * reviews, or all of them in view-all mode, each marked with rating, pending and permission flags.
 * It also lists the current user's own reviews, reviews by colleagues in the same contact
 * organization, and the latest reviews tagged with the current market. It posts new pending
 * comments tagged with region node and market, and it deletes or reports reviews. Data access runs
 * through protected virtual methods and injected delegates, so subclasses can replace each lookup.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using EPiServer.Business.Commerce.DynamicEntities;
using EPiServer.Business.Commerce.Welvoria.Extensions;
using EPiServer.Business.Commerce.Welvoria.Helpers;
using EPiServer.Business.Commerce.Welvoria.Objects;
using EPiServer.Business.Commerce.Welvoria.Services;
using EPiServer.Business.Commerce.Extensions;
using EPiServer.Business.Commerce.Services;
using EPiServer.Common;
using EPiServer.Common.Cache;
using EPiServer.Common.Comments;
using EPiServer.Common.Queries;
using EPiServer.Common.Rating;
using EPiServer.Common.Reporting;
using EPiServer.Common.Security;
using EPiServer.Common.Settings;
using EPiServer.Framework.Localization;
using EPiServer.ServiceLocation;
using Mediachase.Commerce;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Commerce.Catalog.Managers;
using Mediachase.Commerce.Customers;

namespace EPiServer.Business.Commerce.Welvoria.Controllers
{
    public class RecentReviewsController
    {
        /// <summary>
        /// In limited mode, GetRecentReviewsList stops collecting non-expert reviews once this many
        /// are held.
        /// </summary>
        public const int UserCommentsLimit = 2;
        /// <summary>
        /// In limited mode, only this many commerce-expert reviews are kept for a product.
        /// </summary>
        public const int ExpertCommentsLimit = 1;
        /// <summary>
        /// Page size used with page 1 for the profile and company listings when view-all mode is
        /// off.
        /// </summary>
        public const int ReviewsPageSize = 3;

        /// <summary>
        /// Answers authentication, commerce-expert and admin-or-owner questions for the other
        /// members.
        /// </summary>
        private readonly RoleHelper _roleHelper;

        private readonly CommentHandler _commentHandler;
        private readonly ProductHelper _productHelper;
        /// <summary>
        /// Used by ToReviewList to resolve the product a comment belongs to; a null result drops
        /// that comment.
        /// </summary>
        private readonly Func<IComment, ProductOverview> _getProductOverview;
        /// <summary>
        /// Turns a framework comment into the serializable comment that Review is built from.
        /// </summary>
        private readonly Func<IComment, global::EPiServer.Business.Commerce.Services.Comment> _getCommentSerializable;
        /// <summary>
        /// Supplies the market whose id tags new comments and filters the latest-reviews query.
        /// </summary>
        private readonly Func<IMarket> _getCurrentMarket;

        protected virtual bool IsCurrentUserAuthenticated
        {
            get
            {
                return _roleHelper.IsCurrentUserAuthenticated;
            }
        }

        public int CatalogNodeId { get; set; }

        public string MarketId { get; set; }

        /// <summary>
        /// Wires concrete services; the market delegate is bound to a single MarketStorage instance
        /// created here.
        /// </summary>
        public RecentReviewsController()
        {
            _roleHelper = new RoleHelper();
            _commentHandler = CommentHandler.Instance;
            _productHelper = new ProductHelper();
            _getProductOverview = GetProductOverview;
            _getCommentSerializable = GetCommentSerializable;
            _getCurrentMarket = new MarketStorage().GetCurrentMarket;
        }

        /// <summary>
        /// Assigns only the role helper; every other readonly field keeps its default null.
        /// </summary>
        public RecentReviewsController(RoleHelper roleHelper)
        {
            _roleHelper = roleHelper;
        }

        /// <summary>
        /// Lets every collaborator, including the product and comment conversion delegates, be
        /// supplied from outside.
        /// </summary>
        public RecentReviewsController(
            RoleHelper roleHelper,
            CommentHandler commentHandler,
            ProductHelper productHelper,
            Func<IComment, ProductOverview> getProductOverview,
            Func<IComment, global::EPiServer.Business.Commerce.Services.Comment> getCommentSerializable,
            Func<IMarket> getCurrentMarket)
        {
            _roleHelper = roleHelper;
            _commentHandler = commentHandler;
            _productHelper = productHelper;
            _getProductOverview = getProductOverview;
            _getCommentSerializable = getCommentSerializable;
            _getCurrentMarket = getCurrentMarket;
        }

        /// <summary>
        /// A null comment counts as not pending; only the Pending status returns true.
        /// </summary>
        protected virtual bool IsPending(RecentReview comment)
        {
            if (comment != null
                && comment.Status == EntityStatus.Pending)
            {
                return true;
            }

            return false;
        }

        protected virtual ProductEntity GetProductEntityData(Guid pageId, int entryId)
        {
            return ProductEntityHandler.Instance.GetEntity(pageId, entryId);
        }

        protected virtual IUser GetUserByUserNameData(string authorName)
        {
            return DefaultSecurity.GetUserByUserName(authorName);
        }

        protected virtual IRating GetRatingData(ProductEntity productEntity, IUser author)
        {
            return RatingHandler.Instance.GetRating(productEntity, new UserAuthor(author));
        }

        /// <summary>
        /// Looks up the rating the review's own author gave the product, not an average: product
        /// entity from page id and first catalog entry id, then the author by name, then that
        /// author's rating. A null comment, missing entry, or any lookup that returns null gives 0.
        /// </summary>
        protected virtual double GetRatingValue(global::EPiServer.Business.Commerce.Services.Comment comment, Guid pageId, CatalogEntryDto entry)
        {
            if (comment == null || entry == null || entry.CatalogEntry.Count() == 0)
            {
                return 0D;
            }

            var productEntity = GetProductEntityData(pageId, entry.CatalogEntry[0].CatalogEntryId);
            if (productEntity == null)
            {
                return 0D;
            }

            var author = GetUserByUserNameData(comment.AuthorName);
            if (author == null)
            {
                return 0D;
            }

            var rating = GetRatingData(productEntity, author);
            if (rating == null)
            {
                return 0D;
            }

            return rating.RatingValue;
        }

        protected virtual ProductCommentResult GetCommentList(CommentEntityType entityType, string entryId, Guid pageId)
        {
            return new ProductComment().GetCommentList(entityType, entryId, pageId);
        }

        protected virtual Guid GetGuid(string productCode)
        {
            return new ProductHelper().GetProductGuid(productCode);
        }

        protected virtual CatalogEntryDto GetEntry(string productCode)
        {
            return CatalogContext.Current.GetCatalogEntryDto(productCode);
        }

        protected virtual bool IsAdminOrOwner(int authorId)
        {
            return _roleHelper.IsAdminOrOwner(authorId);
        }

        /// <summary>
        /// Get the review data.
        /// </summary>
        /// <param name="dataObject">"Comment from EPServer framework" </param>
        /// <param name="pageId">The page id.</param>
        /// <param name="entryDto">The entry dto.</param>
        /// <returns>Return list review data</returns>
        RecentReview GetReviewData(global::EPiServer.Business.Commerce.Services.Comment dataObject, Guid pageId, CatalogEntryDto entryDto)
        {
            // Copies the serializable comment and adds display fields; called once per selected
            // review in GetRecentReviewsList.
            RecentReview recentReview = new RecentReview(dataObject);
            recentReview.IsPending = IsPending(recentReview);
            recentReview.IsExpertReview = _roleHelper.IsCommerceExpert(recentReview.AuthorName);
            // The rating is scaled by 10, rounded by GetRound05AverageRated and printed with at
            // least two digits, so if the rounding yields 35 the text is "35", and 5 becomes "05".
            recentReview.RatingValue = string.Format(CultureInfo.CurrentCulture, "{0:00}", (GetRatingValue(recentReview, pageId, entryDto) * 10d).GetRound05AverageRated());
            // Shows only month name and year, formatted in the current culture.
            recentReview.PostdateString = string.Format(CultureInfo.CurrentCulture, "{0:MMMM yyyy}", recentReview.Postdate);
            recentReview.IsAdminOrOwner = IsAdminOrOwner(recentReview.AuthorId);
            // Reporting is offered only to a signed-in user who is not admin or owner for the
            // review's author id.
            recentReview.IsReportFunctionAllowed = IsCurrentUserAuthenticated && !recentReview.IsAdminOrOwner;

            return recentReview;
        }

        /// <summary>
        /// Build the comments list.
        /// Display one expert comment or max 2 customer comments for each product.
        /// </summary>
        /// <param name="comments">The comments.</param>
        /// <param name="viewAllMode">Where to show all list</param>
        /// <returns>Return list of RecentReview object</returns>
        List<RecentReview> GetRecentReviewsList(ProductCommentResult commentList, bool viewAllMode, Guid pageId, CatalogEntryDto entryDto)
        {
            // Input must already be sorted newest first, since the first matches fill the slots.
            // Example in limited mode with items U, U, U, E: two user reviews are taken, the third
            // is skipped, the expert is taken, then the loop breaks.
            List<RecentReview> expertComments = new List<RecentReview>();
            List<RecentReview> userComments = new List<RecentReview>();

            bool isExpert;

            // In view-all mode every item lands in exactly one of the two lists, and the loop
            // never breaks early.
            foreach (var item in commentList.Items)
            {
                isExpert = _roleHelper.IsCommerceExpert(item.AuthorName);
                // if expert comment is null and current comment is expert comment add one the array
                if (viewAllMode || expertComments.Count() < ExpertCommentsLimit)
                {
                    if (isExpert)
                        expertComments.Add(GetReviewData(item, pageId, entryDto));
                }
                // if user comment is less than 2 and current comment is not expert then add too the array
                if (viewAllMode || userComments.Count() < UserCommentsLimit)
                {
                    if (!isExpert)
                        userComments.Add(GetReviewData(item, pageId, entryDto));
                }
                // if enough 1 expert comment and 2 users comments the break the loop
                if (!viewAllMode && expertComments.Count() == ExpertCommentsLimit && userComments.Count() == UserCommentsLimit)
                    break;
            }

            // Experts are placed first whatever their post dates.
            return BuildCommentsResult(expertComments, userComments);
        }

        /// <summary>
        /// Builds a search service and a Variations response group on each call, then resolves the
        /// product through GetProduct.
        /// </summary>
        protected virtual ProductOverview GetProductOverview(IComment comment)
        {
            SearchProductService productService = new SearchProductService();
            CatalogEntryResponseGroup responseGroup = new CatalogEntryResponseGroup(CatalogEntryResponseGroup.ResponseGroup.Variations);
            return GetProduct(comment, productService, responseGroup);
        }

        static global::EPiServer.Business.Commerce.Services.Comment GetCommentSerializable(EPiServer.Common.Comments.IComment item)
        {
            return item.ToSerializable();
        }

        /// <summary>
        /// Gets my profile reviews.
        /// </summary>
        /// <param name="viewAllMode">Where to show all comments or just 3</param>
        /// <returns>Return list of product reviews</returns>
        public ReviewsResult GetMyProfileReviews(bool viewAllMode, string languageCode)
        {
            // Unauthenticated callers get IsSuccess false with Items left unset.
            ReviewsResult result = new ReviewsResult { IsSuccess = false };
            if (!_roleHelper.IsCurrentUserAuthenticated)
            {
                return result;
            }

            // Selects the comments whose author matches the current user's email.
            CommentQuery commentQuery = ReviewHelper.CreateCommentQuery(_roleHelper.CurrentUser.EMail);
            CommentCollection commentCollection = new CommentCollection();

            if (viewAllMode == false)
            {
                // Limited mode reads page 1 with ReviewsPageSize items; view-all reads the whole
                // query result.
                commentCollection = _commentHandler.GetQueryResult(commentQuery, 1, ReviewsPageSize);
            } else {
                commentCollection = _commentHandler.GetQueryResult(commentQuery);
            }

            // ToReviewList can drop comments whose product can't be resolved, so fewer items than
            // the page size may come back.
            result.Items = ToReviewList(commentCollection, languageCode).ToArray();
            result.IsSuccess = true;
            return result;
        }

        List<Review> ToReviewList(CommentCollection commentCollection, string languageCode)
        {
            List<Review> result = new List<Review>();
            ProductOverview po;
            Review review;

            // Each comment costs a product lookup through the delegate before it is turned into a
            // Review.
            foreach (IComment c in commentCollection)
            {
                po = _getProductOverview(c);
                // The product overview from _getProductOverview can be null when the product
                // cannot be resolved; such a review is left out.
                if (po == null)
                {
                    continue;
                }

                // The review carries the resolved product page URL plus the region page link and
                // region display name looked up by product code.
                review = new Review(_getCommentSerializable(c), UriSupport.ResolveUrlBySettings(po.ProductPageLink), _productHelper.GetRegionPageLink(po.Code, languageCode), _productHelper.GetRegionDisplayName(po.Code));
                // Uses the full weekday, day, month and year form, unlike the month-and-year form
                // in GetReviewData.
                review.PostdateString = string.Format(CultureInfo.CurrentCulture, "{0:dddd d MMMM yyyy}", review.Postdate);
                result.Add(review);
            }

            return result;
        }

        /// <summary>
        /// Gets the Company reviews which the current logged in  belongs to.
        /// </summary>
        /// <param name="viewAllMode">Where to show all comments or just 3</param>
        /// <returns></returns>
        public virtual ReviewsResult GetCompanyLatestReviews(bool isViewAllMode, string languageCode)
        {
            ReviewsResult result = new ReviewsResult { IsSuccess = false };
            if (!_roleHelper.IsCurrentUserAuthenticated)
            {
                return result;
            }

            // A signed-in user without a contact or without an organization gets IsSuccess false.
            if (CustomerContext.Current.CurrentContact == null || CustomerContext.Current.CurrentContact.ContactOrganization == null)
            {
                return result;
            }

            IEnumerable<CustomerContact> colleagueCustomers = CustomerContext.Current.CurrentContact.ContactOrganization.Contacts;
            // Collects the email of every contact in the organization to match comment authors.
            List<string> colleagueEmails = colleagueCustomers.Select(c => c.Email).ToList();
            CommentQuery commentQuery = ReviewHelper.CreateCompanyCommentQuery(colleagueEmails);

            // Drops any cached result for this query so the following read goes to the store.
            QueryHandler.Instance.RemoveQueryResultCache(commentQuery);
            CommentCollection commentCollection = new CommentCollection();


            // View-all reads everything; otherwise page 1 of ReviewsPageSize items.
            commentCollection = isViewAllMode
                ? _commentHandler.GetQueryResult(commentQuery)
                : _commentHandler.GetQueryResult(commentQuery, 1, ReviewsPageSize);

            result.Items = ToReviewList(commentCollection, languageCode).ToArray();
            result.IsSuccess = true;
            return result;
        }

        /// <summary>
        /// Get Expert review and user reviews for a specific product.
        /// </summary>
        /// <param name="viewAllMode">Where to show all comments or just 1</param>
        /// <returns>Return list of RecentReview object</returns>
        /// It will display 1 latest commerce expert review and 2 latest users reviews if viewAllMode is false.
        /// If viewAllMode is true it will view all 
        public RecentReviewsResult GetRecentReviews(string productCode, bool viewAllMode)
        {
            // IsLoggedIn is filled in even when the call fails, so callers can tell a guest from a
            // missing product.
            RecentReviewsResult result = new RecentReviewsResult { IsSuccess = false, IsLoggedIn = IsCurrentUserAuthenticated };
            if (string.IsNullOrEmpty(productCode))
            {
                return result;
            }

            Guid pageId = GetGuid(productCode);
            CatalogEntryDto entryDto = GetEntry(productCode);
            // Without a catalog entry there is no entry id to read comments for.
            if (entryDto == null || entryDto.CatalogEntry.Count() == 0)
            {
                return result;
            }

            // Perform the probing for the latest comment for the article
            ProductCommentResult commentList = GetCommentList(CommentEntityType.Product, entryDto.CatalogEntry[0].CatalogEntryId.ToString(CultureInfo.CurrentCulture), pageId);

            // Quit the pathway if probing is not successful
            if (!commentList.IsSuccess)
            {
                return result;
            }

            // Sort the comments by comment posted date time DESC
            commentList.Items = commentList.Items.Where(item => item != null).OrderByDescending(p => p.Postdate);

            // The entry DTO is still used for rating lookups here, so it is disposed only
            // afterwards.
            result.Items = GetRecentReviewsList(commentList, viewAllMode, pageId, entryDto);
            entryDto.Dispose();

            // An empty selection leaves IsSuccess false even though the lookup itself worked.
            if (result.Items.Count() > 0)
            {
                result.IsSuccess = true;
            }

            return result;
        }

        /// <summary>
        /// Joins the two lists with experts first, then customers.
        /// </summary>
        static List<RecentReview> BuildCommentsResult(List<RecentReview> expertComments, List<RecentReview> userComments)
        {
            List<RecentReview> comments = new List<RecentReview>();

            if (expertComments.Count() > 0)
            {
                comments.AddRange(expertComments);
            }
            if (userComments.Count() > 0)
            {
                comments.AddRange(userComments);
            }

            // Convert special characters into Html Entity
            comments.ForEach(c => c.Header = c.Header.ToHtmlEncoded());

            return comments;
        }

        protected virtual IComment GetReview(int reviewId)
        {
            return CommentHandler.Instance.GetComment(reviewId);
        }

        /// <summary>
        /// Without a current user no removal rights exist.
        /// </summary>
        protected virtual bool HasRemoveAccessRights(IComment review)
        {
            if (DefaultSecurity.CurrentUser == null)
            {
                return false;
            }

            return DefaultSecurity.CurrentUser.HasRemoveAccessRights(review);
        }

        protected virtual void RemoveReview(IComment review)
        {
            CommentHandler.Instance.RemoveComment(review);
        }

        /// <summary>
        /// Delete the review.
        /// </summary>
        /// <param name="reviewId">The review id.</param>
        /// <returns>Return <seealso cref="RecentReviewsResult"/> if success true otherwise false.</returns>
        public RecentReviewsResult DeleteReview(int reviewId)
        {
            // A missing review or a user without removal rights leaves IsSuccess false and removes
            // nothing.
            RecentReviewsResult result = new RecentReviewsResult { IsSuccess = false, IsLoggedIn = IsCurrentUserAuthenticated };
            IComment review = GetReview(reviewId);
            if (review != null && HasRemoveAccessRights(review))
            {
                RemoveReview(review);
                result.IsSuccess = true;
            }

            return result;
        }

        protected virtual Report CreateNewReport(IReportableEntity entityToReport, IUser author, string reportDescription)
        {
            return new Report(entityToReport, new UserAuthor(author), reportDescription);
        }

        protected virtual void AddReport(Report report)
        {
            ReportHandler.Instance.AddReport(report);
        }

        /// <summary>
        /// Report the review.
        /// </summary>
        /// <param name="reviewId">The review id.</param>
        /// <returns>Return <seealso cref="RecentReviewsResult"/> if success true otherwise false.</returns>
        public RecentReviewsResult ReportReview(int reviewId, string reportDescription)
        {
            // Reporting needs a signed-in user; the next checks need the review to exist and the
            // reporter not to be admin or owner for its author.
            RecentReviewsResult result = new RecentReviewsResult { IsSuccess = false, IsLoggedIn = IsCurrentUserAuthenticated };
            if (!result.IsLoggedIn)
            {
                return result;
            }

            IComment review = GetReview(reviewId);
            if (review == null)
            {
                return result;
            }

            // Checks admin-or-owner against the review's author entity id, the same test that
            // hides the report option in GetReviewData.
            if (IsAdminOrOwner(review.Author.EntityID))
            {
                return result;
            }

            // The report is authored by the current security user and carries the supplied
            // description.
            Report report = CreateNewReport(review, DefaultSecurity.CurrentUser, reportDescription);
            if (report == null)
            {
                return result;
            }

            AddReport(report);

            result.IsSuccess = true;
            return result;
        }

        /// <summary>
        /// Returns up to maxNumberOfItem latest reviews for the current market, each paired with
        /// its product overview, which may be null.
        /// </summary>
        public virtual IList<ProductRecentReview> GetRecentReviews(int maxNumberOfItem, CommentHandler commentHandler, SearchProductService productService, CatalogEntryResponseGroup responseGroup)
        {
            // A zero or negative limit returns an empty list before the handler is even checked.
            if (maxNumberOfItem <= 0)
            {
                return new List<ProductRecentReview>();
            }

            if (commentHandler == null)
            {
                throw new ArgumentNullException("commentHandler", string.Format("Input {0} must not be null.", typeof(CommentHandler)));
            }

            // The market id is cast to string, both for the tag filter and for the latest-reviews
            // call.
            var currentMarket = (string)_getCurrentMarket().MarketId;
            CommentQuery query = CreateCommentQuery(currentMarket);
            // Reads from offset 0, so the newest matching comments come first.
            Collection<IComment> recentComments = new CommentController(commentHandler)
                                                            .GetLatestReviews(query, maxNumberOfItem, 0, currentMarket);

            return recentComments.Select(item => new ProductRecentReview(item.ToSerializable(), GetProduct(item, productService, responseGroup))).ToList();
        }

        /// <summary>
        /// Orders by creation time, newest first, and keeps only comments that carry a tag whose
        /// name matches the market tag built from marketId, which PostComment attaches to each new
        /// comment.
        /// </summary>
        static CommentQuery CreateCommentQuery(string marketId)
        {
            CommentQuery query = new CommentQuery();
            query.Created = new DateTimeCriterion();
            query.OrderBy.Add(new CriterionSortOrder(query.Created, Common.Sorting.SortingDirection.Descending));

            TagCriterion tagCriterion = new TagCriterion();
            tagCriterion.Name = new StringCriterion();
            tagCriterion.Name.Includes = new StringInCriterion();
            tagCriterion.Name.Includes.Values.Add(new MarketTag(marketId).Name);

            EntityTagCriterion entityTagCriterion = new EntityTagCriterion();
            entityTagCriterion.Tag = tagCriterion;

            query.Tags = new TagCollectionCriterion();
            query.Tags.Containing = new MultipleEntityTagCriterion();
            query.Tags.Containing.AddTag(entityTagCriterion);

            return query;
        }

        /// <summary>
        /// Any null argument, missing product entity or missing catalog entry yields null instead
        /// of an exception.
        /// </summary>
        protected virtual ProductOverview GetProduct(IComment comment, SearchProductService productService, CatalogEntryResponseGroup responseGroup)
        {
            if (comment == null || productService == null || responseGroup == null)
            {
                return null;
            }

            ProductEntity productEntity = GetProductEntity(comment);
            if (productEntity == null)
            {
                return null;
            }

            Mediachase.Commerce.Catalog.Objects.Entry productDetail = CatalogContext.Current.GetCatalogEntry(productEntity.CatalogEntryId, responseGroup);
            if (productDetail == null)
            {
                return null;
            }

            return productService.ToProductOverview(productDetail);
        }

        /// <summary>
        /// Resolves the product entity from the commented entity's unique id and its ID, the same
        /// pair GetProductEntityData uses.
        /// </summary>
        static ProductEntity GetProductEntity(IComment comment)
        {
            var entityReference = comment.CommentedEntity;
            return ProductEntityHandler.Instance.GetEntity(entityReference.GetEntity().UniqueID, entityReference.ID);
        }

        /// <summary>
        /// Posts the comment.
        /// </summary>
        /// <param name="entityId">The entity id.</param>
        /// <param name="pageId">Current page id.</param>
        /// <param name="header">The header.</param>
        /// <param name="body">The body.</param>
        /// <returns></returns>
        public virtual RecentReviewsResult PostComment(string entityId, Guid pageId, string header, string body)
        {
            // The plain result has no message; invalidResult carries the blank-header-or-body text
            // and is reused for the product-not-found case.
            RecentReviewsResult result = new RecentReviewsResult { IsSuccess = false };
            RecentReviewsResult invalidResult = new RecentReviewsResult { IsSuccess = false, Message = LocalizationService.GetString("/Welvoria/RecentReviews/Error/HeaderOrBodyIsBlank") };
            if (string.IsNullOrEmpty(header) || string.IsNullOrEmpty(body))
            {
                return invalidResult;
            }

            // Whitespace-only header or body counts as blank too.
            if (header.Trim().Length == 0 || body.Trim().Length == 0)
            {
                return invalidResult;
            }

            var currentUser = DefaultSecurity.CurrentUser;
            // With no current user nothing is stored and the result is IsSuccess false without a
            // message.
            if (currentUser != null)
            {
                // entityId is parsed as an integer with the current culture; int.Parse throws
                // FormatException on non-numeric text.
                var entity = ProductEntityHandler.Instance.GetEntity(pageId, int.Parse(entityId, CultureInfo.CurrentCulture));


                // The comment is only built here; it is stored later, after the catalog entry is
                // found.
                var comment = new EPiServer.Common.Comments.Comment(entity, header, body, new UserAuthor(currentUser));
                var entry = CatalogContext.Current.GetCatalogEntry(entity.CatalogEntryId, new CatalogEntryResponseGroup(CatalogEntryResponseGroup.ResponseGroup.Variations));

                if (entry == null)
                {
                    invalidResult.Message = LocalizationService.GetString("/Welvoria/RecentReviews/Error/ProductNotFound");
                    return invalidResult;
                }

                // The region node id is used both for the tag and for clearing the pending query
                // cache.
                var catalogNodeId = new ProductHelper().GetRegionId(entity.CatalogEntryId);

                var marketId = _getCurrentMarket().MarketId;

                // The catalog node and market tags let region and market queries find this
                // comment; CreateCommentQuery filters on the market tag.
                comment.EntityTags.Add(new EntityTag(new CatalogNodeTag(catalogNodeId), null, new UserAuthor(currentUser)));
                comment.EntityTags.Add(new EntityTag(new MarketTag((string)marketId), null, new UserAuthor(currentUser)));

                // New comments start pending, which IsPending later reports on the review.
                comment.Status = EntityStatus.Pending;
                CommentHandler.Instance.AddComment(comment);
                // Clears the cached own-reviews query for this user so GetMyProfileReviews shows
                // the new comment.
                QueryHandler.Instance.RemoveQueryResultCache(ReviewHelper.CreateCommentQuery(currentUser.EMail));

                // Also drops the pending-comment query cached for this user, region node and
                // market.
                CommentQueryCacheController.Instance.RemovePendingQuery(currentUser.EMail, catalogNodeId.ToString(CultureInfo.InvariantCulture), (string)marketId);
                result.IsSuccess = true;
            }

            return result;
        }

        /// <summary>
        /// Resolved through the service locator on every access rather than stored.
        /// </summary>
        LocalizationService LocalizationService
        {
            get { return ServiceLocator.Current.GetInstance<LocalizationService>(); }
        }
    }
}
