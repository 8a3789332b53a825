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
		/// Gets the value of the request cookie with the name, as stored; null when there is no such cookie.
		/// </summary>
		/// <param name="name">The cookie name.</param>
		public static string Get(string name)
		{
			return Get(name, false);
		}

		/// <summary>
		/// Sets a cookie with the name and value in the response, and in the request for the rest of it.
		/// </summary>
		/// <param name="name">The cookie name.</param>
		/// <param name="value">The value.</param>
		public static void Set(string name, string value)
		{
			var cookie = new HttpCookie(name, value) { HttpOnly = true };
			HttpContext.Current.Response.Cookies.Set(cookie);
			HttpContext.Current.Request.Cookies.Set(cookie);
		}
	}
}
