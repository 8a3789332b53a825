/*
 * Home page code-behind that fills a carousel from page properties and a recent reviews list. On
 * every load it builds up to four carousel items from numbered properties, keeping only items
 * whose IsNull is false. On the first, non-postback load it also binds the latest reviews and sets
 * the render tag of two property controls. GetPropertyValue turns a page property of any type into
 * text and encodes it for HTML or JavaScript.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using EPiServer.Business.Commerce.Welvoria.Controllers;
using EPiServer.Business.Commerce.Welvoria.Extensions;
using EPiServer.Business.Commerce.Welvoria.Services;
using EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Pages;
using EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable;
using EPiServer.Common.Comments;
using EPiServer.Core;
using EPiServer.Web.WebControls;
using Mediachase.Commerce.Catalog.Managers;
using Property = EPiServer.Web.WebControls.Property;

namespace EPiServer.Business.Commerce.Welvoria
{
    public partial class Default : PageBase<Templates.Welvoria.PageTypes.HomePage>
    {       
        /// <summary>
        /// Format strings whose {0} is the carousel slot 1 to 4. Example: slot 2 gives
        /// Carousel2ImageUrl.
        /// </summary>
        private const string CAROUSEL_URL = "Carousel{0}ImageUrl";
        private const string CAROUSEL_TABNAME = "Carousel{0}TabName";
        private const string CAROUSEL_CAPTION = "Carousel{0}Caption";
        private const string CAROUSEL_PROMOTIONLINK = "Carousel{0}PromotionLink";
        private const string CAROUSEL_TITLE = "Carousel{0}Title";
        /// <summary>
        /// Number of reviews requested from RecentReviewsController.
        /// </summary>
        private const int MAX_NUMBER_OF_RECENT_REVIEW_ITEM = 3;      

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Runs on postbacks too, so the carousel is rebuilt on every request.
            this.BindCarouselData();
            // Reviews and render tags are set only on the first load of the page.
            if (!this.IsPostBack)
            {
                this.BindRecentReviewData();
                // Chained assignment: both property controls get the ContentBox tag.
                this.CorporatePage.RenderSettings.Tag = DeliveriesPage.RenderSettings.Tag = "ContentBox";
            }
        }
        

        private void BindRecentReviewData()
        {
            RecentReviewsController recentReviewsController = new RecentReviewsController();
            this.RecentReviewList.DataSource = recentReviewsController.GetRecentReviews(
                                                MAX_NUMBER_OF_RECENT_REVIEW_ITEM,
                                                CommentHandler.Instance,
                                                new SearchProductService(),
                                                new CatalogEntryResponseGroup(CatalogEntryResponseGroup.ResponseGroup.CatalogEntryFull)
                                            );
        }

        private void BindCarouselData()
        {
            var carouselImages = new Collection<Controllers.Carousel>();
            // Slots are 1-based and fixed at four; each slot needs page properties with the
            // matching number.
            for (int imageIndex = 1; imageIndex <= 4; imageIndex++)
            {
                // TabName is HTML-encoded; the other four values go through the one-argument
                // overload and are JavaScript-encoded.
                var carouselItem = new Controllers.Carousel
                {
                    ImagePath = this.GetPropertyValue(string.Format(CultureInfo.CurrentCulture, CAROUSEL_URL, imageIndex)),
                    Caption = this.GetPropertyValue(string.Format(CultureInfo.CurrentCulture, CAROUSEL_CAPTION, imageIndex)),
                    TabName = this.GetPropertyValue(string.Format(CultureInfo.CurrentCulture, CAROUSEL_TABNAME, imageIndex), EncodeType.HtmlEncode),
                    PromotionLink = this.GetPropertyValue(string.Format(CultureInfo.CurrentCulture, CAROUSEL_PROMOTIONLINK, imageIndex)),
                    Title = this.GetPropertyValue(string.Format(CultureInfo.CurrentCulture, CAROUSEL_TITLE, imageIndex))
                };

                // Empty slots are skipped, so the carousel receives only filled slots, possibly
                // none.
                if (!carouselItem.IsNull)
                {
                    carouselImages.Add(carouselItem);
                }
            }

            // The whole collection is replaced on each load.
            this.CarouselControl.CarouselImages = carouselImages;
        }

        private string GetPropertyValue(string propertyName, EncodeType encodeType)
        {
            string propertyValue = string.Empty;

            // A missing property gives null and is treated like an empty one, yielding an empty
            // string.
            PropertyData propertyData = this.CurrentPage.Property[propertyName];

            if (propertyData != null && !propertyData.IsNull)
            {
                // A PageReference becomes its friendly page link and a Url its path. Any other
                // value is used only when it is a non-empty string. Every other case leaves the
                // empty string.
                if (propertyData.PropertyValueType == typeof(PageReference))
                {
                    var pageReference = propertyData.Value as PageReference;
                    if (pageReference != null)
                    {
                        propertyValue = pageReference.GetFriendlyPageLink();
                    }
                }
                else if (propertyData.PropertyValueType == typeof(Url))
                {
                    var epiUrl = propertyData.Value as Url;
                    if (epiUrl != null)
                    {
                        propertyValue = epiUrl.Path;
                    }
                }
                else
                {
                    var stringValue = propertyData.Value as string;
                    if (!string.IsNullOrEmpty(stringValue))
                    {
                        propertyValue = stringValue;
                    }
                }
            }
            // Any encodeType other than HtmlEncode gets JavaScript encoding; empty values are
            // encoded too.
            return (encodeType == EncodeType.HtmlEncode) ? propertyValue.ToHtmlEncoded() : propertyValue.ToJavaScriptEncoded();
        }

        private string GetPropertyValue(string propertyName)
        {
            // JavaScript encoding is the default used for most carousel fields.
            return this.GetPropertyValue(propertyName, EncodeType.JavaScriptEncode);
        }
    }
}
