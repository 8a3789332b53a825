using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Mediachase.Commerce.Customers;

namespace Mediachase.Web.Console.Common
{
	/// <summary>
	/// Helpers of the back office's pages and controls: query-string values, list selection,
	/// grid re-binding flags, cookies and the import/export folder.
	/// </summary>
	public static class ManagementHelper
	{
		/// <summary>
		/// The query-string key of the app (module) a console page shows.
		/// </summary>
		public const string AppIdKey = "_a";

		/// <summary>
		/// The query-string key of the view a console page shows.
		/// </summary>
		public const string ViewIdKey = "_v";

		/// <summary>
		/// The application-relative folder that imports are uploaded to and exports written to.
		/// </summary>
		public const string ImportExportFolder = "~/App_Data/Import/";

		private const string BindGridFlagKey = "ManagementHelper_BindGrid_";

		#region Query string
		/// <summary>
		/// Returns the query-string value, or the default when the request has none.
		/// </summary>
		public static string GetValueFromQueryString(string key, string defaultValue)
		{
			HttpContext context = HttpContext.Current;
			string value = context != null ? context.Request.QueryString[key] : null;
			return String.IsNullOrEmpty(value) ? defaultValue : value;
		}

		/// <summary>
		/// Returns the query-string value as an integer, or 0 when it is missing or not a number.
		/// </summary>
		public static int GetIntFromQueryString(string key)
		{
			return GetIntegerValue(GetValueFromQueryString(key, null), 0);
		}

		/// <summary>
		/// Returns the query-string value as a Guid, or Guid.Empty when it is missing or not a Guid.
		/// </summary>
		public static Guid GetGuidFromQueryString(string key)
		{
			Guid value;
			return Guid.TryParse(GetValueFromQueryString(key, null), out value) ? value : Guid.Empty;
		}

		/// <summary>
		/// Returns the view id ("_v") of the current request, or an empty string.
		/// </summary>
		public static string GetViewIdFromQueryString()
		{
			return GetValueFromQueryString(ViewIdKey, String.Empty);
		}

		/// <summary>
		/// Returns the app id ("_a") of the current request, or an empty string.
		/// </summary>
		public static string GetAppIdFromQueryString()
		{
			return GetValueFromQueryString(AppIdKey, String.Empty);
		}
		#endregion

		#region Values
		/// <summary>
		/// Returns the value as a string, or the default when it is null or empty.
		/// </summary>
		public static string GetStringValue(object value, string defaultValue)
		{
			string s = value == null ? null : value.ToString();
			return String.IsNullOrEmpty(s) ? defaultValue : s;
		}

		/// <summary>
		/// Returns the value as an integer, or the default when it is null or not a number.
		/// </summary>
		public static int GetIntegerValue(object value, int defaultValue)
		{
			if (value is int)
				return (int)value;
			int result;
			return value != null && Int32.TryParse(value.ToString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : defaultValue;
		}

		/// <summary>
		/// Returns the value as a boolean, or the default when it is null or not a boolean.
		/// </summary>
		public static bool GetBooleanValue(object value, bool defaultValue)
		{
			if (value is bool)
				return (bool)value;
			bool result;
			return value != null && Boolean.TryParse(value.ToString(), out result) ? result : defaultValue;
		}

		/// <summary>
		/// Escapes a value put into a search filter between quotes: a quote is doubled and the
		/// LIKE wildcards and brackets are bracketed, so the value matches as plain text.
		/// </summary>
		public static string MakeSafeSearchFilter(string value)
		{
			if (String.IsNullOrEmpty(value))
				return value;
			return value.Replace("'", "''").Replace("[", "[[]").Replace("%", "[%]").Replace("_", "[_]");
		}
		#endregion

		#region Lists and controls
		/// <summary>
		/// Selects the item whose value is the given one (exact match); others are unselected.
		/// </summary>
		public static void SelectListItem(ListControl list, object value)
		{
			SelectListItem(list, value == null ? null : Convert.ToString(value, CultureInfo.InvariantCulture), StringComparer.Ordinal);
		}

		/// <summary>
		/// Selects the item whose value equals the given one under the comparer.
		/// </summary>
		public static void SelectListItem(ListControl list, string value, IEqualityComparer<string> comparer)
		{
			if (list == null)
				return;
			list.ClearSelection();
			foreach (ListItem item in list.Items)
			{
				if (comparer.Equals(item.Value, value))
				{
					item.Selected = true;
					break;
				}
			}
		}

		/// <summary>
		/// Selects the radio button whose value is the given one.
		/// </summary>
		public static void SelectRadioListItem(RadioButtonList list, string value)
		{
			SelectListItem(list, value, StringComparer.Ordinal);
		}

		/// <summary>
		/// Finds a control of the type by id in the collection and in the children of its
		/// controls, depth first; null if there is none.
		/// </summary>
		public static T GetControlFromCollection<T>(ControlCollection controls, string id) where T : Control
		{
			if (controls == null)
				return null;
			foreach (Control control in controls)
			{
				T found = control as T;
				if (found != null && (id == null || control.ID == id))
					return found;
				found = GetControlFromCollection<T>(control.Controls, id);
				if (found != null)
					return found;
			}
			return null;
		}
		#endregion

		#region Grid re-binding
		/// <summary>
		/// Marks the grid for re-binding in this request (after a command changed its data).
		/// </summary>
		public static void SetBindGridFlag(string gridId)
		{
			if (HttpContext.Current != null)
				HttpContext.Current.Items[BindGridFlagKey + gridId] = true;
		}

		/// <summary>
		/// Tells whether the grid was marked for re-binding in this request.
		/// </summary>
		public static bool GetBindGridFlag(string gridId)
		{
			return HttpContext.Current != null && HttpContext.Current.Items[BindGridFlagKey + gridId] != null;
		}
		#endregion

		#region Cookies
		/// <summary>
		/// Returns the values of the request's cookie, empty when there is none.
		/// </summary>
		public static NameValueCollection GetCookie(string name)
		{
			HttpCookie cookie = HttpContext.Current.Request.Cookies[name];
			return cookie != null ? new NameValueCollection(cookie.Values) : new NameValueCollection();
		}

		/// <summary>
		/// Sends a cookie with the values that expires at the given time.
		/// </summary>
		public static void SetCookie(string name, NameValueCollection values, DateTime expires)
		{
			HttpCookie cookie = new HttpCookie(name);
			cookie.Values.Add(values);
			cookie.Expires = expires;
			HttpContext.Current.Response.Cookies.Set(cookie);
		}
		#endregion

		#region Folders, names and formats
		/// <summary>
		/// Returns the application-relative path of the import/export folder or of a sub-folder
		/// of it, ending with a slash.
		/// </summary>
		public static string GetImportExportFolderPath(string subFolder)
		{
			if (String.IsNullOrEmpty(subFolder))
				return ImportExportFolder;
			return ImportExportFolder + subFolder.Trim('/') + "/";
		}

		/// <summary>
		/// Returns the full name of the customer contact, or an empty string if there is none.
		/// </summary>
		public static string GetContactName(Guid contactId)
		{
			if (contactId == Guid.Empty)
				return String.Empty;
			CustomerContact contact = CustomerContext.Current.GetContactById(contactId);
			return contact != null ? contact.FullName : String.Empty;
		}

		/// <summary>
		/// Returns the name of the user whose contact id is given, or an empty string.
		/// </summary>
		public static string GetUserName(Guid? contactId)
		{
			return contactId.HasValue ? GetContactName(contactId.Value) : String.Empty;
		}

		/// <summary>
		/// Formats the date and time in the console's culture, in local time.
		/// </summary>
		public static string FormatDateTime(DateTime value)
		{
			return value.ToLocalTime().ToString("g", ManagementContext.Current.ConsoleUICulture);
		}
		#endregion

		/// <summary>
		/// Returns the console link to the edit view of a catalog entry, in the catalog app of the current
		/// page: the view is named by the entry's class type ("Product-Edit", "Variation-Edit", ...).
		/// </summary>
		public static string GetEntryUrl(int catalogEntryId, string classTypeId)
		{
			return String.Format("?{0}=Catalog&{1}={2}-Edit&catalogentryid={3}", AppIdKey, ViewIdKey, HttpUtility.UrlEncode(classTypeId), catalogEntryId);
		}

		/// <summary>
		/// Returns the query-string value as an integer, or the default value when it is missing or not a number.
		/// </summary>
		public static int GetIntFromQueryString(string key, int defaultValue)
		{
			return GetIntegerValue(GetValueFromQueryString(key, null), defaultValue);
		}
	}
}
