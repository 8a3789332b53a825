/*
 * Builds syndication feeds on request. GetSyndicationFeed picks the content by action name; the
 * only action it handles is the most recent product reviews. It turns each review into a feed item
 * and hands the feed to GetSyndicationFeedFormatter, which picks RSS 2.0 or Atom 1.0 by format.
 * The feed title comes from the localization service, which is resolved through the service
 * locator.
 */
using System;
using System.Linq;
using System.ServiceModel.Activation;
using System.ServiceModel.Syndication;
using System.ServiceModel.Web;
using System.Text;
using EPiServer.Business.Commerce.Welvoria.Controllers;
using EPiServer.Business.Commerce.Welvoria.Objects;
using EPiServer.Web;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Catalog.Managers;
using Mediachase.Commerce.Catalog.Objects;
using EPiServer.Core;
using EPiServer.Common;
using EPiServer.Framework.Localization;
using EPiServer.ServiceLocation;
using EPiServer.Business.Commerce.Welvoria.Extensions;
using EPiServer.Common.Comments;

namespace EPiServer.Business.Commerce.Welvoria.Services
{
    [AspNetCompatibilityRequirementsAttribute(RequirementsMode = AspNetCompatibilityRequirementsMode.Required)]
    public class FeedService : ServiceBase, IFeedService
    {
        /// <summary>
        /// Upper bound on the number of reviews fetched for the recent comments feed.
        /// </summary>
        private const int MAX_NUMBER_OF_RECENT_REVIEW_ITEM = 50;

        
        public virtual SyndicationFeedFormatter GetSyndicationFeed(string action, string format)
        {

            switch (action)
            {
                case "mostrecentcomments":
                    var recentReviewsController = new RecentReviewsController();
                    // Pulls up to 50 reviews with extended product properties and searches
                    // products through a default SearchProductService.
                    var productRecentReviews = recentReviewsController.GetRecentReviews(
                        MAX_NUMBER_OF_RECENT_REVIEW_ITEM,
                        CommentHandler.Instance,
                        new SearchProductService(),
                        new CatalogEntryResponseGroup(CatalogEntryResponseGroup.ResponseGroup.ExtendedProperties));
                    // Each review becomes an item with its header, HTML-encoded body, id in
                    // invariant culture and post date. Reviews without a product link to the site
                    // root, so every item still has an absolute link.
                    return GetSyndicationFeedFormatter(new SyndicationFeed
                    {
                        Title = new TextSyndicationContent(LocalizationService.GetString("/Welvoria/Home/RecentReviews/FeedTitle")),
                        Items = productRecentReviews.Select(comment =>
                            new SyndicationItem(
                                comment.Header,
                                    new TextSyndicationContent(comment.Body.ToHtmlEncoded()),
                                    comment.Product != null ? new Uri(UriSupport.AbsoluteUrlBySettings(comment.Product.ProductPageLink)) : new Uri(UriSupport.AbsoluteUrlBySettings("~/")),
                                    comment.Id.ToString(System.Globalization.CultureInfo.InvariantCulture),
                                    comment.Postdate))
                    }, format);


                // Any other action, null included, yields no formatter.
                default:
                    return null;
            }
        }

        private static SyndicationFeedFormatter GetSyndicationFeedFormatter(SyndicationFeed syndicationFeed, string format)
        {
            switch (format)
            {
                case "rss":
                    return syndicationFeed.GetRss20Formatter();
                // Any format other than exactly "rss", null included, gets Atom 1.0.
                default:
                    return syndicationFeed.GetAtom10Formatter();
            }
        }



        private LocalizationService LocalizationService
        {
            get
            {
                // Resolved on every access rather than cached.
                return ServiceLocator.Current.GetInstance<LocalizationService>();
            }
        }
    }
}
