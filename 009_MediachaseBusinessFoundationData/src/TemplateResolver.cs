/*
 * Resolves {source:key} placeholders by looking up named ITemplateSource objects registered on a
 * resolver instance. Current holds the resolver for the present HTTP request in HttpContext.Items
 * when a request exists, and in a thread-static field otherwise. The static Resolve and ResolveAll
 * helpers all go through Current, so it must be set and hold the needed sources before they are
 * called. Lookups throw for an unknown source name.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

using EPiServer.ServiceLocation;
using Microsoft.AspNetCore.Http;
namespace Mediachase.BusinessFoundation.Data
{
	public class TemplateResolver
	{
        private static Injected<IHttpContextAccessor> _httpContextAccessor;
        /// <summary>
        /// ThreadStatic gives each thread its own resolver when no HTTP context is available.
        /// </summary>
        [ThreadStatic]
        static TemplateResolver _current = null;
        public static TemplateResolver Current
        {
            get
            {
                if (_httpContextAccessor.Service.HttpContext != null)
                    return _httpContextAccessor.Service.HttpContext.Items[typeof(TemplateResolver).FullName] as TemplateResolver;
                else
                    return _current;
            }
            // Stores the value in the request items when a request exists; the thread-static field
            // is written in every case.
            set
            {
                if (_httpContextAccessor.Service.HttpContext != null)
                    _httpContextAccessor.Service.HttpContext.Items[typeof(TemplateResolver).FullName] = value;
                else
                    _current = value;

                _current = value;
            }
        }

		private Hashtable _sourceHash = new Hashtable();

		public TemplateResolver() {}

		public void AddSource(String name, ITemplateSource source)
		{
			if (name == null)
				throw new ArgumentNullException("name");
			if (source == null)
				throw new ArgumentNullException("source");

			// Hashtable.Add throws ArgumentException if a source is already registered under the
			// same name.
			_sourceHash.Add(name, source);
		}

		public void RemoveSource(String name)
		{
			if (name == null)
				throw new ArgumentNullException("name");

			_sourceHash.Remove(name);
		}

		public void RemoveAllSources()
		{
			_sourceHash.Clear();
		}

		/// <summary>
		/// Each match gives a source, the text up to the first colon, and a key, the text up to the
		/// closing brace. A placeholder whose value is null is left as written. Replace swaps every
		/// occurrence of the matched text, so "{User:Name} and {User:Name}" with Name "Ann" becomes
		/// "Ann and Ann". An unregistered source name throws.
		/// </summary>
		public static String ResolveAll(String stringWithTemplate)
		{
			StringBuilder sb = new StringBuilder(stringWithTemplate);

			// resolve params
			foreach (Match m in Regex.Matches(stringWithTemplate, @"{(?<ITemplateSource>[^:]+):(?<TemplateKey>[^}]+)}"))
			{
				string source = m.Groups["ITemplateSource"].Value;
				string key = m.Groups["TemplateKey"].Value;
				object value = Current.GetValue(source, key);
				if (value != null)
				{
					sb.Replace(m.Value, value.ToString());
				}
			}

			return sb.ToString();
		}

		public static String Resolve(String source, String key, string format)
		{
			return Current.GetValue(source, key, format);
		}

		public static object Resolve(String source, String key)
		{
			return Current.GetValue(source, key);
		}

		public static object Resolve(string singleString)
		{
			return Current.GetValue(singleString);
		}

		/// <summary>
		/// Formats with the current culture; the format "{0:d}" applied to a DateTime value yields
		/// its short date.
		/// </summary>
		public String GetValue(String source, String key, string format)
		{
			return String.Format(CultureInfo.CurrentCulture, format, GetValue(source, key));
		}

		public object GetValue(String source, String key)
		{
			if (source == null)
				throw new ArgumentNullException("source");
			if (key == null)
				throw new ArgumentNullException("key");

			// A missing name yields null from the Hashtable indexer, which becomes the
			// ArgumentException below.
			ITemplateSource module = (ITemplateSource)_sourceHash[source];
			if (module == null)
				throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, "Unknown template source, named '{0}'.", source));

			return module.GetValue(key);
		}

		/// <summary>
		/// Parses one braced element after trimming, so " {Sys:Today} " gives source "Sys" and key
		/// "Today". The split is at the first colon, so any later colons stay in the key; with no
		/// colon, the whole inner text is the key and the source name is empty. Text not wrapped in
		/// braces throws ArgumentException.
		/// </summary>
		public object GetValue(string singleString)
		{
			if (singleString == null)
				throw new ArgumentNullException("singleString");

			string s = singleString.Trim();
			if (s.StartsWith("{", StringComparison.Ordinal) && s.EndsWith("}", StringComparison.Ordinal))
			{
				s = s.Substring(1, s.Length - 2);
				string src = String.Empty;
				if (s.IndexOf(":", StringComparison.Ordinal) >= 0)
				{
					src = s.Substring(0, s.IndexOf(":", StringComparison.Ordinal));
					s = s.Substring(s.IndexOf(":", StringComparison.Ordinal) + 1);
				}
				return GetValue(src, s);
			}
			else
				throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, "Wrong template filter element format, '{0}'.", singleString), "singleString");
		}
	}
}
