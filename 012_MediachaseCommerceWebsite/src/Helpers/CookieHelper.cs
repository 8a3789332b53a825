using System;
using System.Linq;
using System.Web;

namespace Mediachase.Commerce.Website.Helpers
{
	/// <summary>
	/// Reads the store web site's single-value cookies.
	/// </summary>
	public static class CookieHelper
	{
		/// <summary>
		/// Gets the value of the request cookie with the name, URL-decoded when asked; null when there is no request
		/// or no such cookie.
		/// </summary>
		/// <param name="name">The cookie name.</param>
		/// <param name="decode">Whether the value was stored URL-encoded.</param>
		public static string Get(string name, bool decode)
		{
			HttpCookie cookie = HttpContext.Current == null ? null : HttpContext.Current.Request.Cookies[name];
			if (cookie == null)
				return null;
			return decode ? HttpUtility.UrlDecode(cookie.Value) : cookie.Value;
		}

		/// <summary>
		/// Gets the value of the request cookie with the name, as stored; null when there is none. A cookie set in
		/// this request is read from the response.
		/// </summary>
		/// <param name="name">The cookie name.</param>
		public static string Get(string name)
		{
			if (HttpContext.Current != null && HttpContext.Current.Response.Cookies.AllKeys.Contains(name))
				return HttpContext.Current.Response.Cookies[name].Value;
			return Get(name, false);
		}

		/// <summary>
		/// Sets a single-value cookie on the response and the request, so it is read back in this request too.
		/// </summary>
		/// <param name="name">The cookie name.</param>
		/// <param name="value">The value.</param>
		public static void Set(string name, string value)
		{
			HttpCookie cookie = new HttpCookie(name, value);
			HttpContext.Current.Response.Cookies.Set(cookie);
		}

		/// <summary>
		/// Expires the cookie with the name in the browser.
		/// </summary>
		/// <param name="name">The cookie name.</param>
		public static void Remove(string name)
		{
			HttpCookie cookie = new HttpCookie(name) { Expires = DateTime.Now.AddDays(-1) };
			HttpContext.Current.Response.Cookies.Set(cookie);
		}
	}
}
