// Stands in for the CMS host framework: turns HTML into plain text.
using System.Text.RegularExpressions;
using System.Web;

namespace EPiServer.Core.Html
{
    public static class TextIndexer
    {
        private static readonly Regex Tags = new Regex("<[^>]*>", RegexOptions.Compiled);
        private static readonly Regex Space = new Regex(@"\s+", RegexOptions.Compiled);

        /// <summary>
        /// Removes the tags, decodes the entities and joins runs of white space; the text is cut to at most
        /// <paramref name="maxTextLengthToReturn"/> characters when that is positive.
        /// </summary>
        public static string StripHtml(string htmlText, int maxTextLengthToReturn)
        {
            if (string.IsNullOrEmpty(htmlText))
            {
                return string.Empty;
            }
            var text = Space.Replace(HttpUtility.HtmlDecode(Tags.Replace(htmlText, " ")), " ").Trim();
            return maxTextLengthToReturn > 0 && text.Length > maxTextLengthToReturn ? text.Substring(0, maxTextLengthToReturn) : text;
        }
    }
}
