/*
 * Turns a collection of Carousel slides into a jQuery script that declares a photos array and
 * starts a carousel on a given container once the document is ready. Each slide becomes one object
 * literal whose values pass through EscapeScriptString. The interval set on the instance goes into
 * the script as given.
 */
using EPiServer.Business.Commerce.Welvoria.Extensions;
using EPiServer.Core;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Text;

namespace EPiServer.Business.Commerce.Welvoria.Controllers
{
    public class CarouselController
    {
        /// <summary>
        /// Script braces come in as arguments {1} and {2}, since literal braces would clash with
        /// format placeholders; {0} is the photo list, {3} the interval and {4} the container id.
        /// </summary>
        private const string SCRIPTS = "var photos = [{0}]; $(document).ready(function () {1} $(\"#{4}\").carousel({1} images: photos, interval: {3} {2}); {2});";
        private const string IMAGE_INFO = "{6} \"url\": \"{0}\", \"tabname\": \"{1}\", \"tabtitle\":\"{5}\", \"caption\": \"{2}\", \"link\": \"{3}\", \"title\": \"{4}\" {7}";
                                                                                     
        private int _imageRollingInterval = 3;
        public int ImageRollingInterval
        {
            get { return _imageRollingInterval; }
            set
            {
                // Accepts 1 through 1000; any other value throws and keeps the previous value,
                // which starts at 3.
                if (value <= 0 || value > 1000)
                {
                    throw new OutOfRangePropertyValueException("ImageRollingInterval", "1", "1000");
                }

                _imageRollingInterval = value;
            }
        }

        public string GetCarouselScripts(Collection<Carousel> carouselImages, string carouselContainerId)
        {
            if (carouselImages == null)
            {
                return string.Empty;
            }

            string imageScripts = string.Empty;

            foreach (Carousel imageInformation in carouselImages)
            {
                // Every object gets a trailing comma and TrimEnd drops the last one, so an empty
                // collection yields "var photos = [];".
                imageScripts = imageScripts + BuildImageScript(imageInformation) + ",";
            }

            imageScripts = string.Format(CultureInfo.CurrentCulture, SCRIPTS, imageScripts.TrimEnd(','), "{", "}", _imageRollingInterval, carouselContainerId);
            return imageScripts;
        }

        /// <summary>
        /// tabname carries the tab name cut by StripPreviewText to 30, and tabtitle carries the
        /// full name; the image path and the link are resolved through UriSupport before escaping.
        /// </summary>
        private static string BuildImageScript(Carousel ci)
        {
            // Values are escaped so they stay inside the string literals of the generated script.
            return string.Format(CultureInfo.CurrentCulture, IMAGE_INFO, EscapeScriptString(UriSupport.ResolveUrlBySettings(ci.ImagePath)), EscapeScriptString(ci.TabName.StripPreviewText(30)), EscapeScriptString(ci.Caption), EscapeScriptString(UriSupport.ResolveUrlBySettings(ci.PromotionLink)), EscapeScriptString(ci.Title), EscapeScriptString(ci.TabName),
                "{", "}");
        }

        private static string EscapeScriptString(string value)
        {
            if (value == null)
            {
                return string.Empty;
            }

            StringBuilder sb = new StringBuilder(value.Length);
            foreach (char c in value)
            {
                if (c == '\\')
                {
                    sb.Append("\\\\");
                }
                else if (c < 0x20 || c == '"' || c == '\u2028' || c == '\u2029')
                {
                    sb.AppendFormat(CultureInfo.InvariantCulture, "\\u{0:x4}", (int)c);
                }
                else
                {
                    sb.Append(c);
                }
            }

            return sb.ToString();
        }
    }
}
