using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Web;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Catalog.Managers;
using Mediachase.Commerce.Catalog.Objects;

namespace Mediachase.Commerce.Website
{
	/// <summary>
	/// Cookie, date and compare-list helpers of the store web site.
	/// </summary>
	public static class CommonHelper
	{
		/// <summary>
		/// The cookie that keeps the compare list: one value per meta class name, holding the comma-separated
		/// catalog entry ids of the products to compare.
		/// </summary>
		public const string CompareCookieName = "CompareProducts";

		#region Cookies
		/// <summary>
		/// Gets the values of the request cookie with the name, or null when there is no request or no such cookie.
		/// </summary>
		/// <param name="name">The cookie name.</param>
		public static NameValueCollection GetCookie(string name)
		{
			HttpContext context = HttpContext.Current;
			if (context == null)
				return null;

			HttpCookie cookie = context.Request.Cookies[name];
			return cookie == null ? null : cookie.Values;
		}

		/// <summary>
		/// Sets the cookie to the value, for this request and the response; outside a request nothing is kept.
		/// </summary>
		/// <param name="name">The cookie name.</param>
		/// <param name="value">The value.</param>
		/// <param name="expires">When the cookie expires.</param>
		public static void SetCookie(string name, string value, DateTime expires)
		{
			HttpCookie cookie = new HttpCookie(name, value);
			cookie.Expires = expires;
			SetCookie(cookie);
		}

		private static void SetCookie(HttpCookie cookie)
		{
			HttpContext context = HttpContext.Current;
			if (context == null)
				return;

			context.Request.Cookies.Set(cookie);
			context.Response.Cookies.Set(cookie);
		}
		#endregion

		/// <summary>
		/// Gives a stored date, kept in universal time, in the user's local time; a local date is given back as it is.
		/// </summary>
		/// <param name="date">The stored date.</param>
		public static DateTime GetUserDateTime(DateTime date)
		{
			if (date.Kind == DateTimeKind.Local)
				return date;

			return DateTime.SpecifyKind(date, DateTimeKind.Utc).ToLocalTime();
		}

		#region Compare list
		private static List<int> ReadCompareIds(NameValueCollection values, string metaClassName)
		{
			string ids = values == null || string.IsNullOrEmpty(metaClassName) ? null : values[metaClassName];
			List<int> result = new List<int>();
			if (string.IsNullOrEmpty(ids))
				return result;

			foreach (string id in ids.Split(','))
			{
				int value;
				if (int.TryParse(id, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) && !result.Contains(value))
					result.Add(value);
			}
			return result;
		}

		private static int WriteCompareIds(string metaClassName, List<int> ids)
		{
			NameValueCollection current = GetCookie(CompareCookieName);
			HttpCookie cookie = new HttpCookie(CompareCookieName);
			if (current != null)
				cookie.Values.Add(current);

			if (ids.Count == 0)
				cookie.Values.Remove(metaClassName);
			else
				cookie.Values[metaClassName] = string.Join(",", ids.Select(id => id.ToString(CultureInfo.InvariantCulture)));

			cookie.Expires = DateTime.Now.AddDays(30);
			SetCookie(cookie);
			return ids.Count;
		}

		/// <summary>
		/// Adds the product to the compare list of its meta class.
		/// </summary>
		/// <param name="productId">The catalog entry id.</param>
		/// <param name="mcId">The meta class name.</param>
		/// <returns>The number of products of the meta class in the list.</returns>
		public static int SetCompareCookie(string productId, string mcId)
		{
			List<int> ids = ReadCompareIds(GetCookie(CompareCookieName), mcId);
			int id = int.Parse(productId, CultureInfo.InvariantCulture);
			if (!ids.Contains(id))
				ids.Add(id);

			return WriteCompareIds(mcId, ids);
		}

		/// <summary>
		/// Removes the product from the compare list of its meta class.
		/// </summary>
		/// <param name="productId">The catalog entry id.</param>
		/// <param name="mcId">The meta class name.</param>
		/// <returns>The number of products of the meta class left in the list.</returns>
		public static int RemoveProductFromCookie(string productId, string mcId)
		{
			List<int> ids = ReadCompareIds(GetCookie(CompareCookieName), mcId);
			ids.Remove(int.Parse(productId, CultureInfo.InvariantCulture));
			return WriteCompareIds(mcId, ids);
		}

		/// <summary>
		/// Gets the ids of the products of the meta class in the compare list.
		/// </summary>
		/// <param name="mcId">The meta class name.</param>
		public static IList<int> GetCompareProductsIds(string mcId)
		{
			return ReadCompareIds(GetCookie(CompareCookieName), mcId);
		}

		/// <summary>
		/// Gets the number of products of the meta class in the compare list.
		/// </summary>
		/// <param name="mcId">The meta class name.</param>
		public static int GetCompareProductsAmount(string mcId)
		{
			return GetCompareProductsIds(mcId).Count;
		}

		/// <summary>
		/// Gets the names of the meta classes that have products in the compare list.
		/// </summary>
		public static string[] GetCompareMetaClasses()
		{
			NameValueCollection values = GetCookie(CompareCookieName);
			if (values == null)
				return new string[0];

			return values.AllKeys.Where(key => !string.IsNullOrEmpty(key) && ReadCompareIds(values, key).Count > 0).ToArray();
		}

		/// <summary>
		/// Loads the products of the meta class in the compare list; with none, the entry array is null.
		/// </summary>
		/// <param name="metaClassName">The meta class name.</param>
		public static Entries GetCompareProducts(string metaClassName)
		{
			Entries entries = new Entries();
			IList<int> ids = GetCompareProductsIds(metaClassName);
			if (ids.Count == 0)
				return entries;

			CatalogEntryResponseGroup responseGroup = new CatalogEntryResponseGroup(CatalogEntryResponseGroup.ResponseGroup.CatalogEntryFull);
			entries.Entry = ids.Select(id => CatalogContext.Current.GetCatalogEntry(id, responseGroup)).Where(entry => entry != null).ToArray();
			entries.TotalResults = entries.Entry.Length;
			return entries;
		}

		/// <summary>
		/// Empties the compare list.
		/// </summary>
		public static void ClearCompareCookie()
		{
			HttpCookie cookie = new HttpCookie(CompareCookieName);
			cookie.Expires = DateTime.Now.AddDays(-1);
			SetCookie(cookie);
		}
		#endregion
	}
}
