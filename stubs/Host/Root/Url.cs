// Stands in for the CMS host framework: a URL value, relative or absolute, as kept in a content property.
using System;

namespace EPiServer
{
    [Serializable]
    public class Url
    {
        public Url(string url)
        {
            OriginalString = url ?? string.Empty;
        }

        public string OriginalString { get; }

        /// <summary>The path of the URL, without its scheme, host, query and fragment.</summary>
        public string Path
        {
            get
            {
                if (Uri.TryCreate(OriginalString, UriKind.Absolute, out var absolute) && !absolute.IsFile)
                {
                    return absolute.AbsolutePath;
                }
                var end = OriginalString.IndexOfAny(new[] { '?', '#' });
                return end >= 0 ? OriginalString.Substring(0, end) : OriginalString;
            }
        }

        public override string ToString() => OriginalString;
    }
}
