// Stands in for the CMS host framework: makes URL segments from names.
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using EPiServer.ServiceLocation;

namespace EPiServer.Web
{
    /// <summary>
    /// Lower-cases the name, drops accents, turns runs of other characters than letters, digits,
    /// '-', '_', '~' and '.' into one '-', and trims '-' from the ends.
    /// </summary>
    [ServiceConfiguration(ServiceType = typeof(IUrlSegmentGenerator), Lifecycle = ServiceInstanceScope.Singleton)]
    public class UrlSegmentGenerator : IUrlSegmentGenerator
    {
        private static readonly Regex Invalid = new Regex(@"[^a-z0-9\-_~\.]+", RegexOptions.Compiled);
        private static readonly Regex Dashes = new Regex(@"-{2,}", RegexOptions.Compiled);

        public string Create(string name) => CreateSegment(name);

        internal static string CreateSegment(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return string.Empty;
            }
            var builder = new StringBuilder();
            foreach (var c in name.ToLowerInvariant().Normalize(NormalizationForm.FormD))
            {
                if (CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark)
                {
                    builder.Append(c);
                }
            }
            var segment = Invalid.Replace(builder.ToString(), "-");
            return Dashes.Replace(segment, "-").Trim('-');
        }
    }
}
