/*
 * Holds one carousel slide's image path, tab name, caption, promotion link and title, with a check
 * for a slide that carries none of them.
 */
namespace EPiServer.Business.Commerce.Welvoria.Controllers
{
    public class Carousel
    {
        public string ImagePath { get; set; }
        public string TabName { get; set; }
        public string Caption { get; set; }
        public string PromotionLink { get; set; }
        public string Title { get; set; }

        /// <summary>
        /// True only when all five strings are null or empty.
        /// </summary>
        public bool IsNull
        {
            get
            {
                if (string.IsNullOrEmpty(ImagePath) && string.IsNullOrEmpty(TabName) &&
                    string.IsNullOrEmpty(Caption) && string.IsNullOrEmpty(PromotionLink) &&
                    string.IsNullOrEmpty(Title))
                    return true;

                return false;
            }
        }
    }
}
