// Stands in for the CMS host framework: builds a URL from its parts, keeping its query as a collection.
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Web;

namespace EPiServer
{
    /// <summary>
    /// Holds a relative or absolute URL as the part before the query, the query collection and the
    /// fragment.
    /// </summary>
    public class UrlBuilder
    {
        private string _path;
        private string _fragment;

        public UrlBuilder(string url)
        {
            url = url ?? string.Empty;
            var hash = url.IndexOf('#');
            _fragment = hash >= 0 ? url.Substring(hash) : string.Empty;
            url = hash >= 0 ? url.Substring(0, hash) : url;
            var question = url.IndexOf('?');
            _path = question >= 0 ? url.Substring(0, question) : url;
            QueryCollection = HttpUtility.ParseQueryString(question >= 0 ? url.Substring(question + 1) : string.Empty);
        }

        public UrlBuilder(Uri uri)
            // Mono reads a rooted path such as "/login.aspx" as an absolute file URI; it stays the path it was given.
            : this(uri.IsAbsoluteUri && !(uri.IsFile && uri.OriginalString.StartsWith("/")) ? uri.AbsoluteUri : uri.OriginalString)
        {
        }

        /// <summary>The URL before its query: scheme, host and path of an absolute URL, or the relative path.</summary>
        public string Path
        {
            get => _path;
            set
            {
                value = value ?? string.Empty;
                // A path set on an absolute URL replaces only its path: the scheme and authority stay.
                if (value.StartsWith("/", StringComparison.Ordinal) && Uri.TryCreate(_path, UriKind.Absolute, out var absolute) && !absolute.IsFile)
                {
                    value = absolute.GetLeftPart(UriPartial.Authority) + value;
                }
                _path = value;
            }
        }

        public NameValueCollection QueryCollection { get; }

        /// <summary>The language asked for in the query ("epslanguage").</summary>
        public string QueryLanguage
        {
            get => QueryCollection["epslanguage"];
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    QueryCollection.Remove("epslanguage");
                }
                else
                {
                    QueryCollection["epslanguage"] = value;
                }
            }
        }

        /// <summary>Adds the entries of the collection that the query does not already hold.</summary>
        public void MergeQueryCollection(NameValueCollection collection)
        {
            foreach (var key in collection.AllKeys.Where(k => k != null && QueryCollection[k] == null))
            {
                QueryCollection[key] = collection[key];
            }
        }

        public Uri Uri => new Uri(ToString(), UriKind.RelativeOrAbsolute);

        public override string ToString()
        {
            var query = string.Join("&", QueryCollection.AllKeys.SelectMany(k =>
                (QueryCollection.GetValues(k) ?? new string[0]).Select(v => k == null ? HttpUtility.UrlEncode(v) : HttpUtility.UrlEncode(k) + "=" + HttpUtility.UrlEncode(v))));
            return _path + (query.Length > 0 ? "?" + query : string.Empty) + _fragment;
        }
    }
}
