using System;
using System.Collections;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using EPiServer.Web;

namespace Mediachase.Commerce.Shared
{
	/// <summary>
	/// Helper methods shared by the commerce code: paths, URL fields and values kept for the current request.
	/// </summary>
	public static class CommerceHelper
	{
		/// <summary>
		/// Holds the context parameters of a thread that runs outside an HTTP request.
		/// </summary>
		[ThreadStatic]
		private static Hashtable _threadContextItems;

		/// <summary>
		/// Gets the values kept for the current HTTP request, or for the current thread when there is no request.
		/// </summary>
		private static IDictionary ContextItems
		{
			get
			{
				var httpContext = HttpContext.Current;
				if (httpContext != null)
				{
					return httpContext.Items;
				}

				return _threadContextItems ?? (_threadContextItems = new Hashtable());
			}
		}

		/// <summary>
		/// Gets a value kept for the current request or thread.
		/// </summary>
		/// <typeparam name="T">The type of the value.</typeparam>
		/// <param name="key">The key of the value.</param>
		/// <param name="defaultValue">The value returned when nothing of type <typeparamref name="T"/> is kept under the key.</param>
		public static T GetContextParameter<T>(string key, T defaultValue)
		{
			return ContextItems[key] is T value ? value : defaultValue;
		}

		/// <summary>
		/// Keeps a value for the current request or thread; a <c>null</c> value removes it.
		/// </summary>
		/// <param name="key">The key of the value.</param>
		/// <param name="value">The value.</param>
		public static void SetContextParameter(string key, object value)
		{
			if (value == null)
			{
				ContextItems.Remove(key);
			}
			else
			{
				ContextItems[key] = value;
			}
		}

		/// <summary>
		/// Gets the absolute path of an application relative path such as "~/Apps/Shell/Styles/css/order.css".
		/// </summary>
		/// <param name="virtualPath">The application relative or absolute path.</param>
		public static string GetAbsolutePath(string virtualPath)
		{
			if (string.IsNullOrEmpty(virtualPath) || !virtualPath.StartsWith("~", StringComparison.Ordinal))
			{
				return virtualPath;
			}

			// Outside a web application the application root is "/".
			var applicationPath = HttpRuntime.AppDomainAppVirtualPath ?? "/";
			return applicationPath.TrimEnd('/') + "/" + virtualPath.Substring(1).TrimStart('/');
		}

		/// <summary>
		/// Makes a URL field from a name, with the URL segment generator when one is given.
		/// </summary>
		/// <param name="value">The name.</param>
		/// <param name="urlSegmentGenerator">The generator of URL segments; may be <c>null</c>.</param>
		public static string CleanUrlField(string value, IUrlSegmentGenerator urlSegmentGenerator)
		{
			if (string.IsNullOrEmpty(value))
			{
				return string.Empty;
			}

			if (urlSegmentGenerator != null)
			{
				return urlSegmentGenerator.Create(value);
			}

			// Every run of characters that is not a letter, digit, '-' or '_' becomes one '-'.
			return Regex.Replace(value.Trim(), @"[^\w\-]+", "-").Trim('-');
		}

		/// <summary>
		/// Makes a name fit for codes and URLs: accents are removed and the rest is cleaned as a URL field.
		/// </summary>
		/// <param name="value">The name.</param>
		/// <param name="urlSegmentGenerator">The generator of URL segments; may be <c>null</c>.</param>
		public static string NormalizeString(string value, IUrlSegmentGenerator urlSegmentGenerator)
		{
			if (string.IsNullOrEmpty(value))
			{
				return string.Empty;
			}

			var builder = new StringBuilder(value.Length);
			foreach (var c in value.Normalize(NormalizationForm.FormD))
			{
				if (CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark)
				{
					builder.Append(c);
				}
			}

			return CleanUrlField(builder.ToString().Normalize(NormalizationForm.FormC), urlSegmentGenerator);
		}
	}
}
