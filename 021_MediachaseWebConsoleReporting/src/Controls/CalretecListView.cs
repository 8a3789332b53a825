using System;
using System.Collections.Generic;
using System.Web.UI.WebControls;

namespace Mediachase.Web.Console.Controls
{
	/// <summary>
	/// The console's list view: a ListView whose rows carry a primary-key string (the values of
	/// the key columns named by <see cref="PrimaryKeyId"/>) and a check box each, so that commands
	/// can act on the checked rows.
	/// </summary>
	public class CalretecListView : ListView
	{
		/// <summary>
		/// Separates the values (or column names) of a primary-key string.
		/// </summary>
		public const string PrimaryKeySeparator = "::";

		/// <summary>
		/// The name of the hidden field that posts back the checked rows' keys, after the list
		/// view's client id.
		/// </summary>
		public const string CheckedItemsFieldSuffix = "_checkedItems";

		/// <summary>
		/// Separates the keys of the checked rows in the posted field.
		/// </summary>
		public const char CheckedItemsSeparator = ';';

		private List<string> _uncheckedOverride;

		/// <summary>
		/// Gets or sets the primary-key string of the key column names
		/// (see <see cref="MakePrimaryKeyIdString"/>).
		/// </summary>
		public string PrimaryKeyId
		{
			get { return ViewState["PrimaryKeyId"] as string ?? String.Empty; }
			set { ViewState["PrimaryKeyId"] = value; }
		}

		/// <summary>
		/// Joins the key column names (or key values) into one primary-key string.
		/// </summary>
		public static string MakePrimaryKeyIdString(params string[] keys)
		{
			if (keys == null)
				throw new ArgumentNullException("keys");
			return String.Join(PrimaryKeySeparator, keys);
		}

		/// <summary>
		/// Splits a primary-key string into its items; null for a null or empty string.
		/// </summary>
		public static string[] GetPrimaryKeyIdStringItems(string primaryKeyIdString)
		{
			if (String.IsNullOrEmpty(primaryKeyIdString))
				return null;
			return primaryKeyIdString.Split(new string[] { PrimaryKeySeparator }, StringSplitOptions.None);
		}

		/// <summary>
		/// Gets the keys of the rows checked in the posted form, in the order posted.
		/// </summary>
		public string[] GetCheckedCollection()
		{
			if (_uncheckedOverride != null)
				return _uncheckedOverride.ToArray();
			string posted = Page != null && Page.Request != null ? Page.Request.Form[ClientID + CheckedItemsFieldSuffix] : null;
			if (String.IsNullOrEmpty(posted))
				return new string[0];
			return posted.Split(new char[] { CheckedItemsSeparator }, StringSplitOptions.RemoveEmptyEntries);
		}

		/// <summary>
		/// Clears the checked rows for the rest of the request.
		/// </summary>
		public void UncheckCheckedCollection()
		{
			_uncheckedOverride = new List<string>();
		}

		/// <summary>
		/// Gets the keys of the rows checked in the page's list view of the given id; null when the page
		/// has no such list view.
		/// </summary>
		public static string[] GetCheckedCollection(System.Web.UI.Page page, string listViewId)
		{
			CalretecListView listView = page == null ? null : Common.ManagementHelper.GetControlFromCollection<CalretecListView>(page.Controls, listViewId);
			return listView != null ? listView.GetCheckedCollection() : null;
		}
	}
}
