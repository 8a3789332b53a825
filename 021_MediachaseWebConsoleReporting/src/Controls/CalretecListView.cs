using System;
using System.Collections;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using Mediachase.Web.Console.Config;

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
		/// Gets or sets the app whose view the list shows.
		/// </summary>
		public string AppId
		{
			get { return ViewState["AppId"] as string ?? String.Empty; }
			set { ViewState["AppId"] = value; }
		}

		/// <summary>
		/// Gets or sets the id of the view the list shows.
		/// </summary>
		public string ViewId
		{
			get { return ViewState["ViewId"] as string ?? String.Empty; }
			set { ViewState["ViewId"] = value; }
		}

		/// <summary>
		/// Gets or sets the place of the view the list shows.
		/// </summary>
		public string PlaceName
		{
			get { return ViewState["PlaceName"] as string ?? String.Empty; }
			set { ViewState["PlaceName"] = value; }
		}

		/// <summary>
		/// Gets or sets the Business Foundation class of the view, empty for a system view.
		/// </summary>
		public string ClassName
		{
			get { return ViewState["ClassName"] as string ?? String.Empty; }
			set { ViewState["ClassName"] = value; }
		}

		/// <summary>
		/// Gets or sets the number of rows a page of the list shows.
		/// </summary>
		public int CurrentPageSize
		{
			get { return ViewState["CurrentPageSize"] == null ? 20 : (int)ViewState["CurrentPageSize"]; }
			set { ViewState["CurrentPageSize"] = value; }
		}

		/// <summary>
		/// Gets the view the list shows, as its configuration declares it (an empty view when the
		/// configuration has none), so that sorting can be checked against its columns.
		/// </summary>
		public AdminView GetAdminView()
		{
			AdminView view = String.IsNullOrEmpty(ClassName)
				? ManagementContext.Current.FindView(AppId, ViewId, PlaceName)
				: ManagementContext.Current.FindBusinessFoundationView(ClassName, ViewId, PlaceName);
			return view ?? new AdminView();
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
		/// Creates the list's layout, given no templates from the columns of its view (see
		/// <see cref="ViewColumnsTemplate"/>).
		/// </summary>
		protected override void CreateChildControls()
		{
			EnsureViewTemplates();
			base.CreateChildControls();
		}

		/// <summary>
		/// Creates the rows, given no templates from the columns of its view.
		/// </summary>
		protected override int CreateChildControls(IEnumerable dataSource, bool dataBinding)
		{
			EnsureViewTemplates();
			// Rows made again from view state after the list was bound in this request (its rows took the item
			// placeholder) are the bound rows themselves.
			if (!dataBinding && Items.Count > 0 && FindControl(ViewColumnsTemplate.ItemPlaceholderId) == null)
				return Items.Count;
			return base.CreateChildControls(dataSource, dataBinding);
		}

		private void EnsureViewTemplates()
		{
			if (ItemTemplate == null && !String.IsNullOrEmpty(ViewId))
			{
				List<ViewColumn> columns = GetAdminView().Columns;
				LayoutTemplate = new ViewColumnsTemplate(columns, true);
				ItemTemplate = new ViewColumnsTemplate(columns, false);
			}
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

		/// <summary>
		/// Gets the page size set on the page's list view of the given view, or the default when the
		/// page has none or its size was never set.
		/// </summary>
		public static int GetSavedPageSize(System.Web.UI.Page page, string viewId, int defaultPageSize)
		{
			CalretecListView listView = page == null ? null : FindByViewId(page.Controls, viewId);
			return listView != null && listView.ViewState["CurrentPageSize"] != null ? listView.CurrentPageSize : defaultPageSize;
		}

		private static CalretecListView FindByViewId(System.Web.UI.ControlCollection controls, string viewId)
		{
			foreach (System.Web.UI.Control control in controls)
			{
				CalretecListView listView = control as CalretecListView;
				if (listView != null && listView.ViewId == viewId)
					return listView;
				listView = FindByViewId(control.Controls, viewId);
				if (listView != null)
					return listView;
			}
			return null;
		}

		/// <summary>
		/// Gets the text a cell shows for a data value: empty for null or a database null.
		/// </summary>
		public static string GetDataCellValue(object value)
		{
			return value == null || value == DBNull.Value ? String.Empty : value.ToString();
		}

		/// <summary>
		/// Sets the page size of the page's list view of the given view, where <see cref="GetSavedPageSize"/>
		/// reads it back; nothing is saved when the page has no such list view.
		/// </summary>
		public static void SavePageSize(System.Web.UI.Page page, string viewId, int pageSize)
		{
			CalretecListView listView = page == null ? null : FindByViewId(page.Controls, viewId);
			if (listView != null)
				listView.CurrentPageSize = pageSize;
		}

		/// <summary>Gets or sets the CSS class of the grid's header.</summary>
		public string HeaderCssClass
		{
			get { return ViewState["HeaderCssClass"] as string ?? String.Empty; }
			set { ViewState["HeaderCssClass"] = value; }
		}

		/// <summary>Gets or sets the CSS class of the grid.</summary>
		public string GridCssClass
		{
			get { return ViewState["GridCssClass"] as string ?? String.Empty; }
			set { ViewState["GridCssClass"] = value; }
		}

		/// <summary>Gets or sets the CSS class of the grid's footer.</summary>
		public string FooterCssClass
		{
			get { return ViewState["FooterCssClass"] as string ?? String.Empty; }
			set { ViewState["FooterCssClass"] = value; }
		}

		/// <summary>Gets or sets the CSS class of the table inside the grid's header.</summary>
		public string HeaderInnerCssClass
		{
			get { return ViewState["HeaderInnerCssClass"] as string ?? String.Empty; }
			set { ViewState["HeaderInnerCssClass"] = value; }
		}

		/// <summary>Gets or sets the CSS class of the table inside the grid.</summary>
		public string GridInnerCssClass
		{
			get { return ViewState["GridInnerCssClass"] as string ?? String.Empty; }
			set { ViewState["GridInnerCssClass"] = value; }
		}

		/// <summary>Gets or sets the CSS class of the grid's selected row.</summary>
		public string GridSelectedRowCssClass
		{
			get { return ViewState["GridSelectedRowCssClass"] as string ?? String.Empty; }
			set { ViewState["GridSelectedRowCssClass"] = value; }
		}
	}
}
