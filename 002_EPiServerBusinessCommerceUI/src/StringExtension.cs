using System.Web;
using EPiServer.Core.Html;

namespace EPiServer.Business.Commerce
{
    /// <summary>
    /// Text helpers of the storefront's views.
    /// </summary>
    public static class StringExtension
    {
        private const string Ellipsis = "...";

        /// <summary>
        /// Encodes the text for HTML.
        /// </summary>
        public static string ToHtmlEncoded(this string value)
        {
            return HttpUtility.HtmlEncode(value);
        }

        /// <summary>
        /// The text without its HTML, cut to at most <paramref name="maxLength"/> characters at a word boundary,
        /// ending in an ellipsis when it was cut.
        /// </summary>
        public static string StripPreviewText(this string value, int maxLength)
        {
            return TextIndexer.StripHtml(value, 0).ToShorten(maxLength, false);
        }

        /// <summary>
        /// The text cut to at most <paramref name="maxLength"/> characters at a word boundary, ending in an
        /// ellipsis when it was cut; with <paramref name="stripHtml"/> its HTML is removed first.
        /// </summary>
        public static string ToShorten(this string value, int maxLength, bool stripHtml)
        {
            string text = stripHtml ? TextIndexer.StripHtml(value, 0) : value ?? string.Empty;
            if (maxLength <= 0 || text.Length <= maxLength)
            {
                return text;
            }
            if (maxLength <= Ellipsis.Length)
            {
                return text.Substring(0, maxLength);
            }
            string cut = text.Substring(0, maxLength - Ellipsis.Length + 1);
            int lastSpace = cut.LastIndexOf(' ');
            cut = lastSpace > 0 ? cut.Substring(0, lastSpace) : cut.Substring(0, cut.Length - 1);
            return cut.TrimEnd() + Ellipsis;
        }

        /// <summary>
        /// Encodes the text for use inside a JavaScript string literal.
        /// </summary>
        public static string ToJavaScriptEncoded(this string value)
        {
            return HttpUtility.JavaScriptStringEncode(value);
        }
    }
}
