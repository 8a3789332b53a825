using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;

namespace Mediachase.BusinessFoundation
{
    /// <summary>
    /// Represents a class to map {tamplates} to external objects.
    /// </summary>
    public class PathTemplateResolver
    {
        #region Private fields and constructors

        /// <summary>
        /// Outside a web request each thread keeps its own resolver; inside one the resolver lives
        /// in HttpContext.Items for that request only.
        /// </summary>
        [ThreadStatic]
        private static PathTemplateResolver _current;

        private Hashtable _sourceHash = new Hashtable();

        #endregion

        #region Static stuff

        /// <summary>
        /// Gets and sets current implementation of PathTemplateResolver.
        /// </summary>
        /// <value>The current.</value>
        public static PathTemplateResolver Current
        {
            get
            {
                // Inside a request the per-thread value is never read, so a resolver set outside
                // the request is not seen here and the result can be null.
                if (HttpContext.Current != null)
                    return HttpContext.Current.Items[typeof(PathTemplateResolver).FullName] as PathTemplateResolver;

                return _current;
            }
            set
            {
                if (HttpContext.Current != null)
                    HttpContext.Current.Items[typeof(PathTemplateResolver).FullName] = value;
                else
                    _current = value;
                // The per-thread field is also overwritten on every set, including inside a
                // request.
                _current = value;
            }
        }
        #endregion

        #region Public methods and properties

        #region Managing sources
        /// <summary>
        /// Adds a value source to a provider.
        /// </summary>
        /// <param name="name">Reference name for a source. Used in resolving placeholders like '{name:Key}'.</param>
        /// <param name="source">Value source object. Should not be null</param>
        public void AddSource(string name, IPathTemplateSource source)
        {
            if (name == null)
                throw new ArgumentNullException("name");
            if (source == null)
                throw new ArgumentNullException("source");

            // Hashtable.Add throws when the name is already registered; remove the source first to
            // replace it.
            _sourceHash.Add(name, source);
        }

        /// <summary>
        /// Removes a source from the provider.
        /// </summary>
        /// <param name="name">Name of a source to remove.</param>
        public void RemoveSource(string name)
        {
            if (name == null) throw new ArgumentNullException("name");
            _sourceHash.Remove(name);
        }

        /// <summary>
        /// Removes all sources from the resolver.
        /// </summary>
        public void RemoveAllSources()
        {
            _sourceHash.Clear();
        }
        #endregion

        #region Replacing key with value

        /// <summary>
        /// Resolves all occurences of templates in the <c>stringWithTemplate</c>.
        /// Templates whose value is null are left as they are.
        /// </summary>
        /// <param name="stringWithTemplate">String with 0 or more text template
        /// in the form of "{Source:Key}".</param>
        /// <returns>String with all templates replaced with their values.</returns>
        public static string ResolveAll(string stringWithTemplate)
        {
            StringBuilder buffer = new StringBuilder(stringWithTemplate);
            // Matches "{Source:Key}" where the source has no colon and the key no closing brace.
            // Every match is resolved on the current resolver, so an unknown source throws instead
            // of being skipped.
            foreach (Match match in Regex.Matches(stringWithTemplate, "{(?<IPathTemplateSource>[^:]+):(?<TemplateKey>[^}]+)}"))
            {
                string source = match.Groups["IPathTemplateSource"].Value;
                string key = match.Groups["TemplateKey"].Value;

                object val = PathTemplateResolver.Current.GetValue(source, key);

                // A null value leaves that template in place; Replace also swaps every other copy
                // of the same template text.
                if (val != null)
                    buffer.Replace(match.Value, val.ToString());
            }
            return buffer.ToString();
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="key">The key.</param>
        /// <param name="format">The format.</param>
        /// <returns></returns>
        public static string Resolve(string source, string key, string format)
        {
            return PathTemplateResolver.Current.GetValue(source, key, format);
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="key">The key.</param>
        /// <returns></returns>
        public static object Resolve(string source, string key)
        {
            return PathTemplateResolver.Current.GetValue(source, key);
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <param name="singleString">The single string.</param>
        /// <returns></returns>
        public static object Resolve(string singleString)
        {
            return PathTemplateResolver.Current.GetValue(singleString);
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="key">The key.</param>
        /// <param name="format">The format.</param>
        /// <returns></returns>
        public string GetValue(string source, string key, string format)
        {
            // Format receives the raw value, so "{0:N2}" with 3.5 gives "3.50"; a null value
            // formats as empty text.
            return string.Format(format, GetValue(source, key));
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="key">The key.</param>
        /// <returns></returns>
        public object GetValue(string source, string key)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            if (key == null)
                throw new ArgumentNullException("key");

            // A missing name reads as null from the Hashtable and is reported as an unknown
            // source.
            IPathTemplateSource provider = (IPathTemplateSource)_sourceHash[source];
            if (provider == null)
                throw new ArgumentException(string.Format("Unknown template source, named '{0}'.", source));
            else
                return provider.GetValue(key);
        }

        /// <summary>
        /// Gets the template value.
        /// </summary>
        /// <param name="singleString">The single string.</param>
        /// <returns></returns>
        public object GetValue(string singleString)
        {
            if (singleString == null)
                throw new ArgumentNullException("singleString");

            // Only a whole string wrapped in braces is accepted, after trimming outer whitespace.
            string keyString = singleString.Trim();
            if (keyString.StartsWith("{") && keyString.EndsWith("}"))
            {
                keyString = keyString.Substring(1, keyString.Length - 2);

                // Without a colon the source name is empty, so lookup uses a source registered
                // under the empty name.
                string schemeName = string.Empty;
                if (keyString.IndexOf(":") >= 0)
                {
                    schemeName = keyString.Substring(0, keyString.IndexOf(":"));
                    keyString = keyString.Substring(keyString.IndexOf(":") + 1);
                }

                return this.GetValue(schemeName, keyString);
            }

            throw new ArgumentException(String.Format("Wrong format, '{0}'.", singleString), "singleString");
        }
        #endregion

        #endregion
    }
}
