using System.Collections.ObjectModel;
using EPiServer.Business.Commerce.Welvoria.Controllers;
using EPiServer.Core;
using Xunit;

namespace Commerce.Tests.Part001
{
    public class CarouselControllerTests
    {
        [Fact]
        public void BuildsTheScriptOfTheImagesWithShortenedTabNames()
        {
            var images = new Collection<Carousel>
            {
                new Carousel { ImagePath = "~/Images/red.jpg", TabName = "Reds", Caption = "Our reds", PromotionLink = "~/reds", Title = "Red" },
                new Carousel { ImagePath = "/Images/white.jpg", TabName = "<b>Whites</b> from the cool northern slopes", Caption = "Whites", PromotionLink = "http://example.com/w", Title = "White" }
            };

            string script = new CarouselController { ImageRollingInterval = 5 }.GetCarouselScripts(images, "carousel");

            Assert.Equal("var photos = [{ \"url\": \"/Images/red.jpg\", \"tabname\": \"Reds\", \"tabtitle\":\"Reds\", \"caption\": \"Our reds\", \"link\": \"/reds\", \"title\": \"Red\" }," +
                "{ \"url\": \"/Images/white.jpg\", \"tabname\": \"Whites from the cool...\", \"tabtitle\":\"<b>Whites</b> from the cool northern slopes\", \"caption\": \"Whites\", \"link\": \"http://example.com/w\", \"title\": \"White\" }]; " +
                "$(document).ready(function () { $(\"#carousel\").carousel({ images: photos, interval: 5 }); });", script);
        }

        [Fact]
        public void RefusesAnIntervalOutOfRangeAndGivesNoScriptWithoutImages()
        {
            var controller = new CarouselController();
            Assert.Throws<OutOfRangePropertyValueException>(() => controller.ImageRollingInterval = 0);
            Assert.Throws<OutOfRangePropertyValueException>(() => controller.ImageRollingInterval = 1001);
            Assert.Equal(string.Empty, controller.GetCarouselScripts(null, "carousel"));
        }
    }
}
