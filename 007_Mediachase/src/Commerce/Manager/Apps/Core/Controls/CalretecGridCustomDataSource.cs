/*
 * A server grid user control that builds its columns at run time from an XML view model found by
 * ViewId and PlaceName. It binds those columns to an entity list supplied through DataSource and
 * renders paging, sort marks, row checkboxes and per-row action buttons. Page_Load reads the
 * user's profile, restores the page size, and fills CustomColumns and the header extender's column
 * info from the model. It then calls internalBind, which creates the grid columns, sets headers
 * and widths, binds, and sets up the pager; on postbacks Page_PreRender binds again.
 * MainGrid_RowDataBound aligns each row's cells, gives template controls their data item and adds
 * action image buttons. Settings live in ViewState, while page size and sort order are kept in the
 * customer profile under keys built by GetPropertyKey.
 */
#region

using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using EPiServer.Security;
using Mediachase.BusinessFoundation;
using Mediachase.BusinessFoundation.XmlObjectModel;
using Mediachase.Commerce.Customers.Profile;
using Mediachase.Commerce.Manager.Apps.Core.Controls.GridTemplates;
using Mediachase.Commerce.Manager.Core.Controls;
using Mediachase.Commerce.Security;
using Mediachase.Commerce.Shared;
using Mediachase.Ibn.Web.UI;
using Mediachase.Ibn.Web.UI.MetaUIEntity;
using Mediachase.UI.Web.Apps.MetaUI.Grid;
using Mediachase.Web.Console;
using Mediachase.Web.Console.Config;
using Mediachase.Web.Console.Interfaces;

#endregion

namespace Mediachase.Commerce.Manager.Apps.Core.Controls
{
	public class CalretecGridCustomDataSource : UserControl
	{
		/// <summary>
		/// Fallback CSS classes returned by the matching ViewState-backed properties when no value
		/// was set; FillCustomColumnCollection passes the resolved classes to the header extender.
		/// </summary>
		private readonly string defaultHeaderCssClass = "serverGridHeader";
		private readonly string defaultGridCssClass = "serverGridBody";
		private readonly string defaultFooterCssClass = "serverGridFooter";
		private readonly string defaultHeaderInnerCssClass = "serverGridHeaderInner";
		private readonly string defaultGridInnerCssClass = "serverGridInner";
		private readonly string defaultGridSelectedRowCssClass = "serverGridSelectedRow";

		public const int DefaultPageSize = 20;
		/// <summary>
		/// Widths in pixels; internalBind adds the checkbox width plus 5 of padding to the grid's
		/// total width.
		/// </summary>
		public const int DefaultCheckboxColumnWidth = 24;
		public const int DefaultColumnWidth = 100;

		/// <summary>
		/// Used for both the extender's header and bottom heights in Page_Load; internalBind raises
		/// the bottom height to 30 when paging is shown.
		/// </summary>
		public const int DefaultHeaderHeight = 24;

		public const string DefaultTableHeaderId = "headerTRow";
		public const string DefaultInnerTableId = "lvTable";
		public const string DefaultFooterCellId = "tdFooter";
		public const string DefaultFooterDivId = "footerDiv";
		/// <summary>
		/// ID looked up in the bottom pager row to find the page size dropdown in
		/// internalBindPaging.
		/// </summary>
		public const string DefaultPagingDropdownId = "ddPaging";
		public const string DefaultSortImageControlPrefix = "img";

		private const string DefaultImageUrlAscending = "grid/asc.gif";
		private const string DefaultImageUrlDescending = "grid/desc.gif";
		private const string DefaultImagesUrl = "~/Apps/Shell/styles/Images/";

		/// <summary>
		/// Setting names appended by GetPropertyKey to form per-view, per-module, per-user profile
		/// keys.
		/// </summary>
		public const string PageSizePropertyKey = "PageSize";
		public const string SortingPropertyKey = "Sorting";

		/// <summary>
		/// Separates field names inside PrimaryKeyId and the evaluated values in the key string
		/// written on each row checkbox.
		/// </summary>
		public const string ExtenderPrimaryKeyAttributeSeparator = "::";

		/// <summary>
		/// Profile of the current user, read at the start of Page_Load; GetPageSize,
		/// internalBindHeader and ddPaging_SelectedIndexChanged index it, so it must be set before
		/// any of them run.
		/// </summary>
		private CustomerProfileWrapper _pc;

		/// <summary>
		/// Visible columns from the view model in configuration order, filled by
		/// FillCustomColumnCollection and read when grid columns and headers are built.
		/// </summary>
		private List<EntityGridCustomColumnInfo> _customColumns;

		protected GridViewHeaderExtender2 MainGridExt;
		protected IbnGridView MainGrid;
		protected HtmlInputHidden hfCheckedCollection;
		protected MetaToolbar MetaToolbar1;

		#region MainGrid ViewState (Persist between postbacks)

		/// <summary>
		/// Each CSS class property reads its ViewState entry and falls back to the matching server
		/// grid default when that entry is unset.
		/// </summary>
		public string HeaderCssClass
		{
			get { return (ViewState["_HeaderCssClass"] == null) ? defaultHeaderCssClass : ViewState["_HeaderCssClass"].ToString(); }
			set { ViewState["_HeaderCssClass"] = value; }
		}

		public string GridCssClass
		{
			get { return (ViewState["_GridCssClass"] == null) ? defaultGridCssClass : ViewState["_GridCssClass"].ToString(); }
			set { ViewState["_GridCssClass"] = value; }
		}

		public string FooterCssClass
		{
			get { return (ViewState["_FooterCssClass"] == null) ? defaultFooterCssClass : ViewState["_FooterCssClass"].ToString(); }
			set { ViewState["_FooterCssClass"] = value; }
		}

		public string GridInnerCssClass
		{
			get { return ViewState["_GridInnerCssClass"] == null ? defaultGridInnerCssClass : ViewState["_GridInnerCssClass"].ToString(); }
			set { ViewState["_GridInnerCssClass"] = value; }
		}

		public string HeaderInnerCssClass
		{
			get
			{
				return (ViewState["_HeaderInnerCssClass"] == null)
					? defaultHeaderInnerCssClass
					: ViewState["_HeaderInnerCssClass"].ToString();
			}
			set { ViewState["_HeaderInnerCssClass"] = value; }
		}

		public string GridSelectedRowCssClass
		{
			get
			{
				return (ViewState["_GridSelectedRowCssClass"] == null)
					? defaultGridSelectedRowCssClass
					: ViewState["_GridSelectedRowCssClass"].ToString();
			}
			set { ViewState["_GridSelectedRowCssClass"] = value; }
		}

		/// <summary>
		/// Forwarded straight to the header extender, so this value is not kept in ViewState here.
		/// </summary>
		public bool LayoutResizeEnable
		{
			get { return MainGridExt.LayoutResizeEnable; }
			set { MainGridExt.LayoutResizeEnable = value; }
		}

		/// <summary>
		/// Module, ViewId and PlaceName select the view model and form profile keys; each reads as
		/// an empty string when unset.
		/// </summary>
		public string Module
		{
			get { return (ViewState["Module"] == null) ? string.Empty : ViewState["Module"].ToString(); }
			set { ViewState["Module"] = value; }
		}

		public string ViewId
		{
			get { return (ViewState["ViewId"] == null) ? string.Empty : ViewState["ViewId"].ToString(); }
			set { ViewState["ViewId"] = value; }
		}

		public string PlaceName
		{
			get { return (ViewState["PlaceName"] == null) ? string.Empty : ViewState["PlaceName"].ToString(); }
			set { ViewState["PlaceName"] = value; }
		}

		public IbnGridView InnerGrid
		{
			get { return MainGrid; }
		}

		/// <summary>
		/// Defaults to false; the setter also switches the inner grid's checkboxes so the two stay
		/// in step.
		/// </summary>
		public bool ShowCheckboxes
		{
			get { return (ViewState["_ShowCheckboxes"] != null) && Convert.ToBoolean(ViewState["_ShowCheckboxes"].ToString()); }
			set
			{
				ViewState["_ShowCheckboxes"] = value;

				MainGrid.ShowCheckboxes = value;
			}
		}

		/// <summary>
		/// Defaults to true when never set; when false, internalBind shrinks the footer and puts
		/// all rows on one page.
		/// </summary>
		public bool ShowPaging
		{
			get { return (ViewState["_ShowPaging"] == null) || Convert.ToBoolean(ViewState["_ShowPaging"].ToString()); }
			set { ViewState["_ShowPaging"] = value; }
		}

		public int PageIndex
		{
			get { return MainGrid.PageIndex; }
		}

		/// <summary>
		/// Kept only in ViewState with 0 when unset; the grid's actual page size comes from
		/// GetPageSize and the paging dropdown, not from this value.
		/// </summary>
		public int PageSize
		{
			get
			{
				return (ViewState["_PageSize"] != null)
					? Convert.ToInt32(ViewState["_PageSize"].ToString(), CultureInfo.InvariantCulture)
					: 0;
			}
			set { ViewState["_PageSize"] = value; }
		}

		/// <summary>
		/// Defaults to true; copied to the inner grid on each Page_Load.
		/// </summary>
		public bool AllowSorting
		{
			get
			{
				if (ViewState["__allowSorting"] == null)
					return true;
				return (bool) ViewState["__allowSorting"];
			}
			set { ViewState["__allowSorting"] = value; }
		}

		/// <summary>
		/// Total item count shown in the pager's total-elements literal; 0 when unset.
		/// </summary>
		public int Count
		{
			get
			{
				return ViewState["_Count"] == null ? 0 : Convert.ToInt32(ViewState["_Count"].ToString(), CultureInfo.InvariantCulture);
			}
			set { ViewState["_Count"] = value; }
		}

		/// <summary>
		/// Current user's contact id, used as the user part of every profile key.
		/// </summary>
		public string UserId
		{
			get { return PrincipalInfo.CurrentPrincipal.GetContactId().ToString("N"); }
		}

		/// <summary>
		/// In dashboard mode GetPageSize skips the profile, and the footer height is set to 16
		/// after binding.
		/// </summary>
		public bool DashboardMode
		{
			get { return (ViewState["_DashboardMode"] != null) && Convert.ToBoolean(ViewState["_DashboardMode"].ToString()); }
			set { ViewState["_DashboardMode"] = value; }
		}

		public bool ShowTopToolbar
		{
			get { return (ViewState["ShowTopToolbar"] == null) || Convert.ToBoolean(ViewState["ShowTopToolbar"].ToString()); }
			set { ViewState["ShowTopToolbar"] = value; }
		}

		/// <summary>
		/// Created on first use so the list exists before FillCustomColumnCollection adds to it.
		/// </summary>
		private List<EntityGridCustomColumnInfo> CustomColumns
		{
			get
			{
				if (_customColumns == null)
				{
					_customColumns = new List<EntityGridCustomColumnInfo>();
				}
				return _customColumns;
			}
		}

		// Entity list DataSource
		public object DataSource
		{
			set { MainGrid.DataSource = value; }
		}

		#endregion

		/// <summary>
		/// Passed to the toolbar on each load and on each postback pre-render.
		/// </summary>
		public string ContainerId
		{
			get { return (ViewState["_ContainerId"] == null) ? string.Empty : ViewState["_ContainerId"].ToString(); }
			set { ViewState["_ContainerId"] = value; }
		}

		/// <summary>
		/// Names the field or fields, separated by "::", whose values form the key string put on
		/// each row's checkbox; null when unset, and the key string is then empty.
		/// </summary>
		public string PrimaryKeyId
		{
			get { return ViewState["_PrimaryKeyId"] != null ? (string) ViewState["_PrimaryKeyId"] : null; }
			set { ViewState["_PrimaryKeyId"] = value; }
		}

		/// <summary>
		/// Data field of the checkbox column, set by FillCustomColumnCollection; action buttons
		/// pass this field's value as primaryKeyId.
		/// </summary>
		private string PrimaryKeyIdName
		{
			get;
			set;
		}

		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);
		}

		private string GetListViewClientID()
		{
			return MainGrid.ClientID;
		}

		/// <summary>
		/// Runs on every request, so the grid event handlers are attached each time; _pc must be
		/// read first because GetPageSize reads it.
		/// </summary>
		protected void Page_Load(object sender, EventArgs e)
		{
			_pc = Mediachase.Commerce.Security.SecurityContext.Current.CurrentUserProfile as CustomerProfileWrapper;

			//This is required to call GridView.RowCreated
			MainGrid.RowCreated += MainGrid_RowCreated;

			MainGrid.RowDataBound += MainGrid_RowDataBound;
			MainGrid.PageIndexChanging += MainGrid_PageIndexChanging;

			MainGridExt.BottomHeight = DefaultHeaderHeight;
			MainGridExt.HeaderHeight = DefaultHeaderHeight;

			if (ShowTopToolbar) {
				MetaToolbar1.ViewName = ViewId;
				MetaToolbar1.PlaceName = PlaceName;
				MetaToolbar1.GridClientId = GetListViewClientID();
				MetaToolbar1.ContainerId = ContainerId;
				MetaToolbar1.DataBind();
			}

			MainGrid.AllowSorting = AllowSorting;
			// The grid starts at the size kept in the user's profile (the show-all size in
			// dashboard mode or without paging); the paging dropdown changes and keeps it.
			SetPageSize(GetPageSize());

			// This method is called in all cases. It is necessary to present correctly grid with templates.
			FillCustomColumnCollection();

			int count = CustomColumns.Count;

			if (ShowCheckboxes)
				count++;

			ViewState["CustomColumnsCount"] = count.ToString();

			// check if viewstate value for memering customcolumncollection is filled
			if (ViewState["CustomColumnsCount"] != null) {
				MainGridExt.ServicePath = ResolveUrl("~/Apps/MetaUIEntity/WebServices/EntityGridService.asmx");
			}

			// Builds and binds the grid now; on postbacks Page_PreRender binds it again.
			internalBind();
		}

		private void MainGrid_RowCreated(object sender, GridViewRowEventArgs e)
		{
		}

		/// <summary>
		/// After postback events such as page index or page size changes have run, the toolbar and
		/// grid are rebuilt so the output shows the new state; a first request is bound only in
		/// Page_Load.
		/// </summary>
		protected void Page_PreRender(object sender, EventArgs e)
		{
			if (IsPostBack) {
				if (ShowTopToolbar) {
					MetaToolbar1.ViewName = ViewId;
					MetaToolbar1.PlaceName = PlaceName;
					MetaToolbar1.GridClientId = GetListViewClientID();
					MetaToolbar1.ContainerId = ContainerId;
					MetaToolbar1.DataBind();
				}

				internalBind();
			}
		}

		/// <summary>
		/// A size of 0 or less stands for show-all and becomes 10000 rows per page;
		/// internalBindPaging treats 10000 or more as show-all when it selects the dropdown value.
		/// </summary>
		private void SetPageSize(int value)
		{
			if (value <= 0) {
				MainGrid.PageSize = 10000;
				return;
			}
			MainGrid.PageSize = value;
		}

		/// <summary>
		/// With paging on and not in dashboard mode, the size comes from the profile: a stored -1
		/// maps to 10000, and a missing entry is saved as "10" and returns 10. Otherwise the grid's
		/// current page size is kept.
		/// </summary>
		private int GetPageSize()
		{
			if (!DashboardMode && ShowPaging) {
				string pageSizePropertyKey = GetPropertyKey(PageSizePropertyKey);
				if (_pc[pageSizePropertyKey] != null) {
					int result = Convert.ToInt32(_pc[pageSizePropertyKey]);
					return result == -1 ? 10000 : result;
				}
				_pc[pageSizePropertyKey] = "10";
				return 10;
			}
			return MainGrid.PageSize;
		}

		/// <summary>
		/// Only stores the new index; the rebind in Page_PreRender shows the requested page.
		/// </summary>
		private void MainGrid_PageIndexChanging(object sender, GridViewPageEventArgs e)
		{
			MainGrid.PageIndex = e.NewPageIndex;
		}

		/// <summary>
		/// Builds a row's key string from the fields in PrimaryKeyId. For PrimaryKeyId
		/// "OrderId::LineId" and a row holding 5 and 2 it returns "5::2"; empty names between
		/// separators are dropped, and an empty PrimaryKeyId gives an empty string.
		/// </summary>
		private string GetRowPrimaryKeyString(object dataItem)
		{
			StringBuilder sb = new StringBuilder();

			if (!string.IsNullOrEmpty(PrimaryKeyId)) {
				// check if we have deal with the extended grid, the '::' separator is delimiter for extended grid extensions
				string[] primaryKeyFieldNames = PrimaryKeyId.Split(new string[] { ExtenderPrimaryKeyAttributeSeparator }, StringSplitOptions.RemoveEmptyEntries);
				if (primaryKeyFieldNames != null && primaryKeyFieldNames.Length > 0) {
					for (int i = 0; i < primaryKeyFieldNames.Length - 1; i++) {
						sb.AppendFormat("{0}{1}", DataBinder.Eval(dataItem, GetEvalString(dataItem, primaryKeyFieldNames[i])).ToString(), ExtenderPrimaryKeyAttributeSeparator);
					}

					sb.Append(DataBinder.Eval(dataItem, GetEvalString(dataItem, primaryKeyFieldNames[primaryKeyFieldNames.Length - 1])).ToString());
				}
			}

			return sb.ToString();
		}

		/// <summary>
		/// A ViewId with a dot is split into grid and view: "Order.List" asks the helper for grid
		/// "Order" at PlaceName with view "List". Without a dot the whole ViewId names the grid,
		/// and parts after a second dot are not passed.
		/// </summary>
		private Grid GetXmlModelGrid()
		{
			if (!ViewId.Contains("."))
				return XmlModelHelper.GetGrid(ViewId, PlaceName);
			return XmlModelHelper.GetGrid(ViewId.Split('.')[0], PlaceName, ViewId.Split('.')[1]);
		}

		/// <summary>
		/// Runs for every row, including header and pager rows, and loads the view model again each
		/// time.
		/// </summary>
		void MainGrid_RowDataBound(object sender, GridViewRowEventArgs e)
		{
			#region check presence of an Action column

			// this code must run before gathering columns

			bool isActionColumnExist = false;

			Grid grid = GetXmlModelGrid();

			foreach (Column col in grid.Columns[0].Column) {
				if (col.columnType == ColumnType.Action.ToString()) {
					isActionColumnExist = true;
					break;
				}
			}

			#endregion

			// Each data row's checkbox input carries the row's key string in the grid's primary
			// key attribute.
			if (e.Row.RowType == DataControlRowType.DataRow) {
				if (ShowCheckboxes)
					if (e.Row.Cells[0].Controls.Count > 0)
						if (e.Row.Cells[0].Controls[0] is CheckBox)
							(e.Row.Cells[0].Controls[0] as CheckBox).InputAttributes.Add(IbnGridView.primaryKeyIdAttr,
								GetRowPrimaryKeyString(e.Row.DataItem));

				// Each cell is matched to its configured column by skipping columns marked
				// invisible, so that column's align value lands on the right cell.
				for (int cellIndex = 0; cellIndex < e.Row.Cells.Count; cellIndex++) {
					// this index should be accumulated on invisible columns
					int visibleIndex = GetVisibleIndex(cellIndex, grid);

					// we should apply here column alignment
					if (!string.IsNullOrEmpty(grid.Columns[0].Column[visibleIndex].align)) {
						e.Row.Cells[cellIndex].Style.Add(HtmlTextWriterStyle.TextAlign, grid.Columns[0].Column[visibleIndex].align);
					}

					// Template cells get the row's data item before their own DataBind, since the
					// template reads its values from it.
					if (e.Row.Cells[cellIndex].Controls.Count > 0) {
						if (e.Row.Cells[cellIndex].Controls[0] is ICalretecListViewTemplate) {
							(e.Row.Cells[cellIndex].Controls[0] as ICalretecListViewTemplate).DataItem = e.Row.DataItem;
							(e.Row.Cells[cellIndex].Controls[0] as UserControl).DataBind();
						}
					}
				}
			}

			#region Added for bind actions in Action grid

			// Action buttons are appended to the second cell of each data row when the model has
			// an Action column.
			if (e.Row.RowType == DataControlRowType.DataRow && isActionColumnExist) {
				foreach (Control cont in this.CreateColumnAction(e.Row.DataItem)) {
					e.Row.Cells[1].Controls.Add(cont);
				}
			}

			#endregion
		}

		/// <summary>
		/// Maps a cell index to its configured column by counting hidden columns up to the cell and
		/// then moving past any further hidden ones. With visibility [true, false, true], cell 1
		/// counts one hidden column, lands on column 2, which is visible, and returns 2.
		/// </summary>
		int GetVisibleIndex(int currentIndex, Grid grid)
		{
			int invisibleCount = 0;
			// add the invisible cells count before the current index
			for (int i = 0; i <= currentIndex; i++) {
				if (!grid.Columns[0].Column[i].visible)
					invisibleCount++;
			}

			// if we have dealt with invisible index - return the next visible index
			while (!grid.Columns[0].Column[currentIndex + invisibleCount].visible)
				invisibleCount++;

			return currentIndex + invisibleCount;
		}

		/// <summary>
		/// Creates one image button per Item of every Action column for the given row. Each button
		/// carries command arguments for the row; on the client it runs the script returned by
		/// CommandManager and then returns false, so the click causes no postback.
		/// </summary>
		List<Control> CreateColumnAction(object dataItem)
		{
			#region Adding of ImageButtons in the GridViewRow grid action column

			List<Control> controlContainer = new List<Control>();

			Grid grid = GetXmlModelGrid();

			if ((grid != null) && (grid.Columns != null)) {
				foreach (Column column in grid.Columns[0].Column) {
					if (column.columnType == ColumnType.Action.ToString()) {
						foreach (object o in column.Items) {
							if (o is Item) {
								Item item = o as Item;

								Dictionary<string, string> args = new Dictionary<string, string>();

								ImageButton imgButton = new ImageButton();
								// A new Guid keeps each button ID unique across rows and items.
								imgButton.ID = "ib" + Guid.NewGuid().ToString();
								imgButton.ImageAlign = ImageAlign.Middle;
								imgButton.ImageUrl = CommerceHelper.GetAbsolutePath(item.imageUrl);
								imgButton.Style.Add(HtmlTextWriterStyle.PaddingRight, "5px");

								// args is filled below and is the same dictionary later assigned
								// to CommandArguments.
								CommandParameters cmdParam = new CommandParameters(item.commandName, args);
								imgButton.CommandName = "Custom";

								imgButton.ToolTip = item.toolTip;

								if (!string.IsNullOrEmpty(PrimaryKeyIdName)) {
									object val = DataBinder.Eval(dataItem, PrimaryKeyIdName);
									args.Add("primaryKeyId", val == null ? "" : val.ToString());
								}

								args.Add("permissions", !string.IsNullOrEmpty(item.permissions) ? item.permissions : string.Empty);

								// add other params
								if (!string.IsNullOrEmpty(item.commandParameters)) {
									// this string is a comma-separated list of the data items
									string[] dataFields = item.commandParameters.Split(',');
									if ((dataFields != null) && (dataFields.Length > 0)) {
										// Names in commandParameters must differ from each other
										// and from primaryKeyId and permissions, since
										// Dictionary.Add throws on a repeated key; fields that
										// evaluate to null are left out.
										foreach (string dataField in dataFields) {
											object val = DataBinder.Eval(dataItem, GetEvalString(dataItem, dataField));
											if (val != null)
												args.Add(dataField, val.ToString());
										}
									}
								}

								cmdParam.CommandArguments = args;
								// The grid identifiers and a GridCommand flag of "True" are added
								// for every button, after the row values.
								cmdParam.CommandArguments.Add("GridId", MainGrid.ID);
								cmdParam.CommandArguments.Add("GridClientId", GetListViewClientID());
								cmdParam.CommandArguments.Add("GridCommand", true.ToString(CultureInfo.InvariantCulture));

								string commandStrings = "";
								bool isValid = true;
								// With no command name there is no client script and isValid stays
								// true, so the button is still added and its click only returns
								// false. When AddCommand reports the command as not valid, the
								// button is left out.
								if (!string.IsNullOrEmpty(item.commandName)) {
									commandStrings = CommandManager.GetCurrent(Page).AddCommand(string.Empty, ViewId,
										PlaceName, cmdParam, out isValid);
								}

								imgButton.OnClientClick = string.Format("{0} return false;", commandStrings);

								if (isValid) {
									controlContainer.Add(imgButton);
								}
							}
						}
					}
				}
			}

			return controlContainer;
			#endregion
		}

		/// <summary>
		/// Returns the field name unchanged, so every DataBinder.Eval call here evaluates the
		/// configured name directly.
		/// </summary>
		public string GetEvalString(object dataItem, string field)
		{
			return field;
		}

		/// <summary>
		/// Clears and rebuilds the grid's columns from CustomColumns on each call, so it can run in
		/// both Page_Load and Page_PreRender without duplicating columns.
		/// </summary>
		private void internalBind()
		{
			MainGrid.Columns.Clear();

			// move this here becouse of properly count of the pages
			MainGrid.AllowPaging = true;

			// Check on show paging
			if (!ShowPaging) {
				// Without paging the footer collapses to 1 pixel and every row goes on one page;
				// internalBindPaging reads that 1 to hide the paging div.
				MainGridExt.BottomHeight = 1;
				SetPageSize(-1);
			} else {
				MainGridExt.BottomHeight = DefaultHeaderHeight + 6; // for paging control
			}

			// Total grid width is 29 for the checkbox column when shown, plus each other column's
			// width plus 7. With checkboxes and columns of 100 and 150 it comes to 29 + 107 + 157
			// = 293.
			int ww = 0;

			if (ShowCheckboxes)
				ww += DefaultCheckboxColumnWidth + 5;

			foreach (EntityGridCustomColumnInfo info in CustomColumns) {
				// The checkbox entry gets no grid column of its own because the grid draws
				// checkboxes itself when ShowCheckboxes is set.
				if (info.Id == "checkbox")
					continue;

				// Template columns load a handler control and give it the template path, kept in
				// DataField, as its ControlUrl.
				if (info.Type == ColumnType.Template.ToString()) {
					Control container = Page.LoadControl("~/Apps/Core/Controls/GridTemplates/CustomGridTemplateHandler.ascx");

					if (container != null) {
						TemplateField templateField = new TemplateField();

						templateField.ItemTemplate = (ITemplate)container;

						((ICalretecListViewCustomTemplate)container).ControlUrl = info.DataField;

						MainGrid.Columns.Add(templateField);
					}
				} else {
					// add a command column
					MainGrid.Columns.Add(new ListColumnFactory(string.Empty).GetColumn(Page, info.DataField, info.FormatString));
				}

				ww += (info.Width + 7);
			}

			MainGrid.Width = ww;

			// Headers are set after the loop above because internalBindHeader indexes
			// MainGrid.Columns, which exist only once that loop has run.
			internalBindHeader();
			MainGrid.DataBind();

			#region Create temporary datasourse and bind it with grid

			// With no rows, a one-row table of empty strings is bound instead so the header and
			// pager still render. It has one column per distinct model data field, and the
			// extender is told the grid is empty.
			MainGridExt.IsEmpty = MainGrid.Rows.Count == 0;

			if (MainGridExt.IsEmpty) {
				Grid grid = GetXmlModelGrid();

				DataTable dtb = new DataTable();

				if ((grid != null) && (grid.Columns != null)) {
					foreach (Column column in grid.Columns[0].Column) {
						if (!string.IsNullOrEmpty(column.dataField) && !dtb.Columns.Contains(column.dataField)) {
							dtb.Columns.Add(column.dataField, typeof(string));
						}
					}

					// there is no columns in this grid, do not try to process on client
					if (grid.Columns[0].Column == null) {
						MainGridExt.ServicePath = "debug";
						MainGrid.Visible = false;
					}
				} else {
					// The same happens when the model or its column list is missing.
					MainGridExt.ServicePath = "debug";
					MainGrid.Visible = false;
				}

				DataRow dr = dtb.NewRow();

				foreach (DataColumn dc in dtb.Columns) {
					dr[dc.ColumnName] = string.Empty;
				}

				dtb.Rows.Add(dr);

				MainGrid.DataSource = dtb;
				MainGrid.DataBind();

				// hide the controls of the placeholder row
				foreach (TableCell cell in MainGrid.Rows[0].Cells) {
					if (cell.Controls.Count > 0) {
						if (cell.Controls[0] is CheckBox)
							((CheckBox)cell.Controls[0]).Visible = false;
						else if (cell.Controls[0] is System.Web.UI.WebControls.Image)
							((System.Web.UI.WebControls.Image)(cell.Controls[0])).Visible = false;
					}

					// this is for actions column
					if (cell.Controls.Count > 1) {
						if (cell.Controls[1] is System.Web.UI.WebControls.Image)
							((System.Web.UI.WebControls.Image)(cell.Controls[1])).Visible = false;
					}
				}
			}

			#endregion

			// Pager setup comes after binding because the bottom pager row exists only then.
			internalBindPaging();

			// Dashboard mode overrides the footer height set above, after the pager is set up.
			if (DashboardMode) {
				MainGridExt.BottomHeight = 16;
			}
		}

		/// <summary>
		/// Sets each grid column's header text, widths, cell CSS class and sort expression from
		/// CustomColumns. When checkboxes are shown the index moves by one to skip the checkbox
		/// entry, which is expected first in CustomColumns.
		/// </summary>
		void internalBindHeader()
		{
			int j = 0;
			string sortKey = GetPropertyKey(SortingPropertyKey);

			for (int i = 0; i < MainGrid.Columns.Count; i++) {
				j = i;

				if (MainGrid.ShowCheckboxes)
					j += 1;

				DataControlField col = MainGrid.Columns[i];

				col.HeaderText = CHelper.GetResFileString(CustomColumns[j].Title);
				col.ItemStyle.Width = CustomColumns[j].Width;
				col.HeaderStyle.Width = CustomColumns[j].Width;

				col.ItemStyle.CssClass = GridInnerCssClass;

				if (CustomColumns[j].Column != null)
					col.SortExpression = CustomColumns[j].Column.SortExpression;

				new ChangingEntityGridColumnHeaderEventArgs(col, CustomColumns[j].DataField);

				// The saved sort string in the profile picks the mark: equal to the sort
				// expression adds the ascending image, and the expression plus " DESC" adds the
				// descending one.
				if (_pc[sortKey] != null) {
					if (_pc[sortKey].ToString() == col.SortExpression)
						col.HeaderText += string.Format("&nbsp;<img border='0' src='{0}' />", ResolveUrl("~/Apps/MetaDataBase/images/sort_asc.gif"));
					else if (_pc[sortKey].ToString() == col.SortExpression + " DESC")
						col.HeaderText += string.Format("&nbsp;<img border='0' src='{0}' />", ResolveUrl("~/Apps/MetaDataBase/images/sort_desc.gif"));
				}
			}
		}

		/// <summary>
		/// Adjusts the bottom pager row's controls; nothing happens when there is no pager row or
		/// the grid's template is being reset.
		/// </summary>
		private void internalBindPaging()
		{
			if (MainGrid.BottomPagerRow != null && !MainGrid.ResetTemplate) {
				if (MainGrid.BottomPagerRow.FindControl("DivPaging") != null) {
					HtmlGenericControl divPaging = (HtmlGenericControl)MainGrid.BottomPagerRow.FindControl("DivPaging");
					// A bottom height of 1 is the no-paging mark set by internalBind.
					if (MainGridExt.BottomHeight == 1) {
						divPaging.Style.Add("display", "none");
					} else {
						divPaging.Style.Add("display", "block");
					}
				}

				if (MainGrid.BottomPagerRow.FindControl(DefaultPagingDropdownId) != null) {
					DropDownList ddPagingList = (DropDownList)MainGrid.BottomPagerRow.FindControl(DefaultPagingDropdownId);
					// Sizes of 10000 or more are the show-all size and select the "100" entry;
					// other sizes select their own value through SafeSelect.
					if (MainGrid.PageSize < 10000) {
						CHelper.SafeSelect(ddPagingList, MainGrid.PageSize.ToString());
					} else {
						CHelper.SafeSelect(ddPagingList, "100");
					}
				}

				if (MainGrid.BottomPagerRow.FindControl("tbCurrentPage") != null) {
					TextBox tbCurrentPage = (TextBox)MainGrid.BottomPagerRow.FindControl("tbCurrentPage");
					ImageButton btnRefresh = (ImageButton)MainGrid.BottomPagerRow.FindControl("btnRefresh");
					tbCurrentPage.Attributes.Add("onkeypress", PagingJsOnKeyPressHandler(btnRefresh));
					tbCurrentPage.Attributes.Add("autocomplete", "off");
					// The page box shows a 1-based page number, while PageIndex is 0-based.
					tbCurrentPage.Text = (MainGrid.PageIndex + 1).ToString();
				}

				// On the first page the previous and first buttons lose their command, show
				// disabled images, and their clicks return false.
				if (MainGrid.PageIndex <= 0) {
					ImageButton btnPrevious = (ImageButton)MainGrid.BottomPagerRow.FindControl("ImageButtonPrevious");
					btnPrevious.CommandName = "";
					btnPrevious.ImageUrl = "~/Apps/MetaDataBase/images/ext/default/grid/page-prev-disabled.gif";
					btnPrevious.OnClientClick = "return false;";

					ImageButton btnFirst = (ImageButton)MainGrid.BottomPagerRow.FindControl("ImageButtonFirst");
					btnFirst.CommandName = "";
					btnFirst.ImageUrl = "~/Apps/MetaDataBase/images/ext/default/grid/page-first-disabled.gif";
					btnFirst.OnClientClick = "return false;";
				}

				// On the last page, next and last are disabled the same way; a single-page grid
				// gets both treatments.
				if (MainGrid.PageIndex == MainGrid.PageCount - 1) {
					ImageButton btnNext = (ImageButton)MainGrid.BottomPagerRow.FindControl("ImageButtonNext");
					btnNext.CommandName = "";
					btnNext.ImageUrl = "~/Apps/MetaDataBase/images/ext/default/grid/page-next-disabled.gif";
					btnNext.OnClientClick = "return false;";

					ImageButton btnLast = (ImageButton)MainGrid.BottomPagerRow.FindControl("ImageButtonLast");
					btnLast.CommandName = "";
					btnLast.OnClientClick = "return false;";

					btnLast.ImageUrl = "~/Apps/MetaDataBase/images/ext/default/grid/page-last-disabled.gif";
				}

				// If we have only one page, disable paging for grid.
				if (MainGrid.PageCount == 1) {
					((HtmlGenericControl)MainGrid.BottomPagerRow.FindControl("pagingContainer")).Style.Add("display", "none");
				} else {
					((HtmlGenericControl)MainGrid.BottomPagerRow.FindControl("pagingContainer")).Style.Add("display", "block");
				}

				if (MainGrid.BottomPagerRow.FindControl("ltTotalElements2") != null) {
					Literal ltTotalElements2 = (Literal)MainGrid.BottomPagerRow.FindControl("ltTotalElements2");
					// The literal's text holds a format placeholder that receives Count.
					ltTotalElements2.Text = string.Format(ltTotalElements2.Text, Count.ToString());
				}
			}
		}

		/// <summary>
		/// Reads the view model for Module and fills CustomColumns and the extender's ColumnsInfo
		/// in step, one entry each per visible column, so their positions match. Throws when no
		/// module named Module is found.
		/// </summary>
		private void FillCustomColumnCollection()
		{
			if (Mediachase.Web.Console.ManagementContext.Current.FindModuleByName(Module) != null) {
				Grid grid = GetXmlModelGrid();

				if ((grid != null) && (grid.Columns != null)) {
					foreach (Column column in grid.Columns[0].Column) {
						EntityGridCustomColumnInfo info = new EntityGridCustomColumnInfo();
						GridViewColumnInfo extInfo = new GridViewColumnInfo();

						if (column.visible) {
							#region setting width

							// Width text must parse as an integer in invariant culture; without it
							// the width keeps its default.
							if (!string.IsNullOrEmpty(column.width)) {
								info.Width = Convert.ToInt32(column.width, CultureInfo.InvariantCulture);
								extInfo.Width = Convert.ToInt32(column.width, CultureInfo.InvariantCulture);
							}

							#endregion

							info.FormatString = column.formatString;

							// process checkbox column
							if (column.columnType.ToString().ToLower() == "checkbox") {
								// The "checkbox" id makes internalBind skip this entry when it
								// creates grid columns; its data field (the row's key) leaves it so.
								info.Id = column.columnType.ToString().ToLower();

								// mark the primary grid with the checkboxes
								this.PrimaryKeyIdName = column.dataField;
								ShowCheckboxes = true;
								// enable the grid checkboxes
								MainGrid.ShowCheckboxes = true;

								// add default width for compatibility with Lists
								if (string.IsNullOrEmpty(column.width) || column.width == "100") {
									extInfo.Width = 25;
									info.Width = 25;
								}
							}

							// add column type for all cases
							info.Type = column.columnType.ToString();

							// Columns without a data field, and Command columns, are added without
							// a Title and without the resizable and sortable flags set here.
							if (!string.IsNullOrEmpty(column.dataField)) {
								// do not process Command column
								if (column.columnType != ColumnType.Command.ToString()) {
									//process template cells
									if (column.columnType == ColumnType.Template.ToString()) {
										// Get the path for the user control
										if ((column.Items != null) && (column.Items[0] is ColumnTemplate)) {
											string templateFileUrl = (column.Items[0] as ColumnTemplate).controlUrl;
											// A relative template path is placed under the module
											// folder: "View.ascx" in module "Order" becomes
											// "~/apps/Order/View.ascx".
											if (!templateFileUrl.StartsWith("~")) {
												templateFileUrl = string.Format("~/apps/{0}/{1}", Module, templateFileUrl);
											}

											info.DataField = templateFileUrl;
										}
									} else if (info.Id != "checkbox") {
										info.Id = column.dataField;
										info.DataField = column.dataField;
									}

									info.Title = CHelper.GetResFileString(column.headingText);

									extInfo.Resizable = true;
									extInfo.Sortable = true;
									extInfo.IsSystem = false;
								}
							}

							CustomColumns.Add(info);
							MainGridExt.ColumnsInfo.Add(extInfo);
						}
					}

					// Styles go to the extender after the columns, using the resolved CSS class
					// properties.
					MainGridExt.StyleInfo = new GridStylesInfo(HeaderCssClass, GridCssClass, FooterCssClass, HeaderInnerCssClass,
						GridInnerCssClass, GridSelectedRowCssClass);
				}
			} else {
				throw new ArgumentNullException(string.Format("Can't find module config for: '{0}'", Module));
			}
		}

		/* This method defines custom JavaScript handler that associates with paging 
		 textbox 'onkeypress' event handler, which allows to move to defined page by 
		 pressing VK_RETURN in this textbox.*/

		private string PagingJsOnKeyPressHandler(WebControl c)
		{
			// The refresh button's postback reference makes Enter submit the typed page number as
			// that button's click; return false stops the key's default action.
			var sb = new StringBuilder();
			sb.Append("if (Ext.EventObject.keyCode == 13) {");
			sb.AppendFormat("{0};return false;", Page.ClientScript.GetPostBackEventReference(c, string.Empty));
			sb.Append("}");

			return sb.ToString();
		}

		/// <summary>
		/// Builds a profile key per view, module, user and setting: ViewId "List", Module "Order"
		/// and key "Sorting" give "List_Order_", then the user id, then "_Sorting".
		/// </summary>
		public string GetPropertyKey(string key)
		{
			return string.Format(@"{0}_{1}_{2}_{3}", ViewId, Module, UserId, key);
		}

		/// <summary>
		/// Bound to the pager dropdown's change event; Page_PreRender then rebinds the grid with
		/// the new size.
		/// </summary>
		public void ddPaging_SelectedIndexChanged(object sender, EventArgs e)
		{
			DropDownList ddList = (DropDownList)sender;
			// A selected value of 0 or less falls back to the show-all size. The choice is kept in
			// the user's profile for the grid's next requests.
			SetPageSize(Convert.ToInt32(ddList.SelectedValue));
			_pc[GetPropertyKey(PageSizePropertyKey)] = ddList.SelectedValue;
		}
	}
}
