using System;
using System.Collections.ObjectModel;
using System.Linq;
using EPiServer;
using EPiServer.Business.Commerce.Welvoria.Extensions;
using EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.PageTypes;
using EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable;
using EPiServer.Core;
using EPiServer.DataAccess;
using EPiServer.Security;
using EPiServer.Web.WebControls;
using Xunit;

namespace Commerce.Tests.Part001
{
    /// <summary>
    /// The start page's template (Default.aspx) for a visitor: the carousel slides it builds from the home page's
    /// properties (the recent reviews beside them are none here).
    /// </summary>
    [Collection("ServiceLocator")]
    public class HomePageTests
    {
        private sealed class Home : EPiServer.Business.Commerce.Welvoria.Default
        {
            public Home(HomePage page)
            {
                CurrentPage = page;
                CarouselControl = new Carousel();
                RecentReviewList = new RecentReviews();
                CorporatePage = new Property();
                DeliveriesPage = new Property();
            }

            public Collection<EPiServer.Business.Commerce.Welvoria.Controllers.Carousel> Slides()
            {
                OnLoad(EventArgs.Empty);
                return CarouselControl.CarouselImages;
            }
        }

        [Fact]
        public void TheCarouselHasASlideForEachFilledSlotOfTheHomePage()
        {
            using (var host = new Part010.CommerceDatabaseHost("ReadWrite"))
            using (new StorefrontVisitor(host))
            {
                var wines = DataFactory.Instance.GetDefault<StandardPage>(ContentReference.RootPage);
                wines.Name = "Wines";
                wines.LinkURL = "/Templates/Welvoria/Pages/Standard.aspx?id=" + Guid.NewGuid().ToString("N");
                var link = new PageReference(DataFactory.Instance.Save(wines, SaveAction.Publish, AccessLevel.NoAccess));
                var home = DataFactory.Instance.GetDefault<HomePage>(ContentReference.RootPage);
                home.Carousel1ImageUrl = new Url("/images/red.jpg");
                home.Carousel1TabName = "Red & white";
                home.Carousel1Caption = "Taste \"this\"";
                home.Carousel1PromotionLink = link;
                home.Carousel3Title = "Summer";

                var slides = new Home(home).Slides();
                Assert.Equal(2, slides.Count);
                Assert.Equal(new[] { "/images/red.jpg", "Red &amp; white", "Taste \\\"this\\\"" }, new[] { slides[0].ImagePath, slides[0].TabName, slides[0].Caption });
                Assert.Equal(link.GetFriendlyPageLink(), slides[0].PromotionLink);
                Assert.Equal(new[] { "", "Summer" }, new[] { slides[1].ImagePath, slides[1].Title });
            }
        }
    }
}
