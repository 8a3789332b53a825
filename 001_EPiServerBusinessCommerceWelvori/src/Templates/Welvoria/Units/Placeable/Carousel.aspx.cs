using System;
using System.Collections.ObjectModel;
using System.Web.UI.HtmlControls;
using EPiServer.Business.Commerce.Extensions;
using EPiServer.Business.Commerce.Welvoria.Controllers;
using EPiServer.Business.Commerce.Welvoria.Extensions;
using EPiServer.Web.Routing;
using Mediachase.Commerce.Catalog.Objects;

namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable
{
    /// <summary>
    /// This class represents business logic carousel image rotation.
    /// </summary>
    public class Carousel : ControlBase
    {
        protected HtmlGenericControl HomeSlide;

        /// <summary>
        /// Gets or sets the collection of images used for the carousel and the links they have.
        /// </summary>
        /// <value>
        /// The carousel images and links.
        /// </value>
        public Collection<Controllers.Carousel> CarouselImages
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the image rolling interval.
        /// </summary>
        /// <value>
        /// The image rolling interval.
        /// </value>
        public int ImageRollingInterval
        {
            get;
            set;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            Page.RegisterClientScriptFile("jquery.carousel.js", UriSupport.ResolveUrlBySettings("~/Templates/Welvoria/Scripts/jquery.carousel.js"));

            var carousel = new CarouselController();
            carousel.ImageRollingInterval = ImageRollingInterval;

            // No script is written when there are no images. The check on the "Carousel" key is
            // meant to keep a second instance from adding the block again.
            if (CarouselImages != null && CarouselImages.Count > 0 && !Page.ClientScript.IsClientScriptIncludeRegistered(GetType(), "Carousel"))
            {               
                // The script targets HomeSlide by its rendered ClientID, so it follows
                // naming-container changes.
                Page.ClientScript.RegisterClientScriptBlock(GetType(), "Carousel", carousel.GetCarouselScripts(CarouselImages, HomeSlide.ClientID), true);
            }
        }
    }
}
