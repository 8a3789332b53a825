/*
 * Hosts a CalretecListView with an optional top toolbar and a header extender that sizes columns.
 * Page_Load finds the view by class name or app id and demands its permission if one is set. It
 * then configures the toolbar, points the extender at the inner table, hooks the page-size
 * dropdown, starts the pager at page one on the first request, and disables layout on the nearest
 * ContentFrame. PreRender builds the extender's column list from the XML grid definition, and
 * DataBind pushes the view identity into the list view before binding. Changing the page size
 * saves it for the view and rebinds from the first page.
 */
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using Mediachase.Web.Console;
using Mediachase.Web.Console.Controls;
using Mediachase.Web.Console.Common;
using Mediachase.Web.Console.BaseClasses;
using Mediachase.Web.Console.Config;
using Mediachase.BusinessFoundation;
using Mediachase.BusinessFoundation.XmlObjectModel;
using Mediachase.Commerce.Manager.Core.Controls;
using Mediachase.Commerce.Security;
using EPiServer.Security;

namespace Mediachase.Commerce.Manager.Apps.Customer.Modules
{
	public partial class CalretecListViewControlWithoutDockTop : BaseUserControl
	{
		#region Private fields

	    /// <summary>
	    /// View identity, set by the host before load; it drives the permission lookup, the
	    /// toolbar, the column configuration, and the values DataBind copies into the list view.
	    /// </summary>
	    private string _AppId = String.Empty;
		private string _ViewId = String.Empty;
		private string _PlaceName = String.Empty;
		private string _ClassName = String.Empty;
        /// <summary>
        /// When false, Page_Load hides topTable and the toolbar is not configured.
        /// </summary>
        private bool _showTopToolbar = false;
		/// <summary>
		/// Key column name that BindGridInfo puts into the list view's DataKeyNames when it is
		/// non-empty.
		/// </summary>
		private string _DataKey;

		#endregion

		#region Public Properties

        public bool LayoutResizeEnable
		{
			get
			{
				return gvHeaderExtender.LayoutResizeEnable;
			}
			set
			{
				gvHeaderExtender.LayoutResizeEnable = value;
			}
		}
		public string AppId
		{
			get { return this._AppId; }
			set { this._AppId = value; }
		}
		public string ViewId
		{
			get { return this._ViewId; }
			set { this._ViewId = value; }
		}
		public string PlaceName
		{
			get { return this._PlaceName; }
			set { this._PlaceName = value; }
		}

		public string ClassName
		{
			get { return this._ClassName; }
			set { this._ClassName = value; }
		}

        public bool ShowTopToolbar
        {
            get { return _showTopToolbar; }
            set { _showTopToolbar = value; }
        }

        public CalretecListView CurrentListView
        {
            get
            {
                return this.MainListView;
            }
        }

        /// <summary>
        /// Found by ID inside the list view's template on every access; null when the template
        /// lacks a control with that ID.
        /// </summary>
        public DataPager CurrentPager
        {
            get
            {
                return this.MainListView.FindControl("mainListViewPager2") as DataPager;
            }
        }

        /// <summary>
        /// Null when the template has no lvTable; several members switch behaviour on this.
        /// </summary>
        public HtmlTable InnerListViewTable
        {
            get
            {
                return this.MainListView.FindControl("lvTable") as HtmlTable;
            }
        }

        public HtmlTableRow InnerListViewTableHeader
        {
            get
            {
                return this.MainListView.FindControl("headerTRow") as HtmlTableRow;
            }
        }

        public UpdatePanel MainUpdatePanel
        {
            get
            {
                return this.panelMainListView;
            }
        }

        public string DataKey
        {
            get { return _DataKey; }
            set { _DataKey = value; }
        }

		/// <summary>
		/// Gets or sets the data source id.
		/// </summary>
		/// <value>The data source ID.</value>
		public string DataSourceID
		{
			get
			{
                return this.MainListView.DataSourceID;
			}
			set
			{
                this.MainListView.DataSourceID = value;
			}
		}

		/// <summary>
		/// Gets or sets the data source.
		/// </summary>
		/// <value>The data source.</value>
		public object DataSource
		{
			get
			{
                return this.MainListView.DataSource;
			}
			set
			{
                this.MainListView.DataSource = value;
			}
		}

		/// <summary>
		/// Gets or sets the data member.
		/// </summary>
		/// <value>The data member.</value>
		public string DataMember
		{
			get
			{
                return this.MainListView.DataMember;
			}
			set
			{
                this.MainListView.DataMember = value;
			}
		}

        /// <summary>
        /// Reflects the size chosen through the paging dropdown, which can be int.MaxValue for
        /// "all".
        /// </summary>
        public int PageSize
        {
            get
            {
                return this.MainListView.CurrentPageSize;
            }
        }

		/// <summary>
		/// Gets or sets a value indicating whether header bottom is auto measured.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if header bottom is auto measured; otherwise, <c>false</c>.
		/// </value>
		public bool AutocountHeaderBottom
		{
			// Defaults to true when unset; false makes Page_Load fix the header and bottom heights
			// at 25.
			get
			{
				if (ViewState["AutocountHeaderBottom"] == null)
					return true;
				return (bool)ViewState["AutocountHeaderBottom"];
			}
			set
			{
				ViewState["AutocountHeaderBottom"] = value;
			}
		}
        public bool AutoFullHeight
		{
			get
			{
				return gvHeaderExtender.DashboardMode;
			}
			set 
			{
				gvHeaderExtender.DashboardMode = value;
			}
		}

        /// <summary>
        /// Kept in view state so it survives postbacks; the setter also forwards it to the toolbar.
        /// </summary>
        public string ContainerId 
        { 
            get
            {
                if (ViewState["__ContainerId"] != null)
                    return ViewState["__ContainerId"].ToString();
                else
                    return string.Empty;
            }
            set
            {
                ViewState["__ContainerId"] = value;
                this.MetaToolbar1.ContainerId = this.ContainerId;
            }
        }

		#endregion

		#region public methods

	    /// <summary>
	    /// Returns an empty string when the template has no lvTable, so the toolbar gets an empty
	    /// grid id.
	    /// </summary>
	    public string GetListViewClientID()
	    {
			if (this.InnerListViewTable == null)
				return string.Empty;

			// Inner listview is in the place
			return this.InnerListViewTable.ClientID;
	    }

		#endregion

		#region Events

		protected override void OnInit(EventArgs e)
		{
			// Set before base initialization so the toolbar binds during PreRender.
			MetaToolbar1.BindInPreRender = true;
			base.OnInit(e);
		}

		/// <summary>
		/// LayoutResizeEnable is set to false on every load, so the ContentFrame branch below runs
		/// on every request.
		/// </summary>
		protected void Page_Load(object sender, EventArgs e)
		{
			// use auto height
			this.LayoutResizeEnable = false;

			// Check security for current view
			AdminView calretecView = null;
			// An empty ClassName takes the system-view lookup, and a non-empty one takes the
			// Business Foundation lookup.
			if (string.IsNullOrEmpty(this.ClassName))
			{
				// Sytem view
				calretecView = ManagementContext.Current.FindView(AppId, ViewId, PlaceName);
			}
			else
			{
				// Business Foundation View
				calretecView = ManagementContext.Current.FindBusinessFoundationView(this.ClassName, ViewId, PlaceName);
			}

			// A permission is demanded only for views that declare a permissions attribute; when
			// no view is found, nothing is checked.
			if (calretecView != null && calretecView.Attributes.Contains("permissions")) // Specific permission is required!
			{
                PrincipalInfo.Current.ValidatePermission(calretecView.Attributes["permissions"].ToString());
			}

            // Register constants for client use
	        Page.ClientScript.RegisterStartupScript(Page.GetType(), "InitializeCalretecListViewConstants", String.Format(@"
 if( typeof(CSManagementClient) !== 'undefined') {{CSManagementClient.CalretecListView_PrimaryKeySeparator = '{0}';}}
", "::"), true);

            // The toolbar is configured only when shown, with the same view identity and the
            // grid's client id.
            HtmlTable topTable = this.FindControl("topTable") as HtmlTable;
            if (topTable != null)
            {
                if (this.ShowTopToolbar)
                {
                    topTable.Visible = true;

                    MetaToolbar1.ViewName = ViewId;
                    MetaToolbar1.ClassName = ClassName;
                    MetaToolbar1.PlaceName = PlaceName;
                    MetaToolbar1.GridClientId = GetListViewClientID();
                    MetaToolbar1.ContainerId = this.ContainerId;
                    MetaToolbar1.DataBind();
                }
                else
                    topTable.Visible = false;
            }


			// The extender is attached by UniqueID only when the inner table exists.
			if (this.InnerListViewTable != null)
			{
                gvHeaderExtender.TargetControlID = this.InnerListViewTable.UniqueID;
			}

			// The handler is attached on every load because handlers added in code are not kept
			// between requests.
			DropDownList ddPaging = this.MainListView.FindControl("ddPaging") as DropDownList;
			if (ddPaging != null)
			{
                ddPaging.SelectedIndexChanged += new EventHandler(ddPaging_SelectedIndexChanged);
			}

			// On the first request the pager starts at the first row with the current page size.
			if (!this.IsPostBack)
			{
				if (this.CurrentPager != null)
				{
					this.CurrentPager.SetPageProperties(0, this.CurrentListView.CurrentPageSize, true);
				}
			}

			// if layout resize disable
			if (!this.LayoutResizeEnable)
			{
				// Get page
				Control currentParent = this;
				// Walks up the parent chain and disables layout on the first ContentFrame it
				// finds; if there is none, nothing happens.
				while (currentParent != null)
				{
					if (currentParent is ContentFrame)
					{
						// Disable resize in the frame
                        ((ContentFrame)currentParent).DisableLayout();
						break;
					}

					currentParent = currentParent.Parent;
				}
			}

			// Fixed heights replace the automatic measurement only when this is explicitly turned
			// off.
			if (!this.AutocountHeaderBottom)
			{
                gvHeaderExtender.BottomHeight = 25;
                gvHeaderExtender.HeaderHeight = 25;
			}
		}

	    /// <summary>
	    /// With an inner table, the grid class and column info are applied; with no table and no
	    /// items, the extender targets emptyTable by plain ID.
	    /// </summary>
	    protected void Page_PreRender(object sender, EventArgs e) 
        {
			if (this.InnerListViewTable != null)
			{
				this.BindGridStyles();
                BindExtenderColumns();
            }
            else if (this.MainListView.Items.Count == 0)
            {
                gvHeaderExtender.TargetControlID = this.FindControl("emptyTable").ID;
            }
        }

		public override void DataBind()
		{
			// The list view needs the identity before base.DataBind binds it.
			this.MainListView.ClassName = this.ClassName;
			this.MainListView.PlaceName = this.PlaceName;
			this.MainListView.ViewId = this.ViewId;
			this.MainListView.AppId = this.AppId;

			base.DataBind();
		}

		public void ResetPageNumber()
		{
			this.ResetPageNumber(false);
		}

		/// <summary>
		/// The paging handler passes true so the list rebinds at once; the public overload resets
		/// without binding.
		/// </summary>
		private void ResetPageNumber(bool dataBind)
		{
			DataPager targetPager = this.CurrentPager;
			if (targetPager != null)
			{
                targetPager.SetPageProperties(0, this.MainListView.CurrentPageSize, dataBind);
			}
		}

		private void BindGridInfo()
		{
			if (!String.IsNullOrEmpty(this.DataKey))
			{
				this.MainListView.DataKeyNames = new string[] { DataKey };
			}
		}
		private void BindGridStyles()
		{
			if (this.InnerListViewTable != null)
			{
				this.InnerListViewTable.Attributes["class"] = "calretec-Grid";
			}
		}
		#endregion
		#region BindExtenderColumns
        /// <summary>
        /// Binds the extender columns.
        /// </summary>
		private void BindExtenderColumns()
		{
			// An empty ClassName reads the system grid definition; otherwise the class-specific
			// one is used.
			Grid gridInfo = string.IsNullOrEmpty(this.ClassName) ? XmlModelHelper.GetGrid(this.ViewId, this.PlaceName) : XmlModelHelper.GetGrid(this.ViewId, this.PlaceName, this.ClassName);
			if (gridInfo != null && gridInfo.Columns != null)
			{
                gvHeaderExtender.ColumnsInfo.Clear();
				// Only the first column group is read; hidden columns are skipped, so extender
				// entries follow the visible columns in order.
				foreach(var columnInfo in gridInfo.Columns[0].Column)
				{
					if (columnInfo.visible)
					{
                        GridViewColumnInfo newColumn = new GridViewColumnInfo();
						// Icon columns are never sortable, and check and icon columns never
						// resizable; other columns follow their configured flags.
						newColumn.Sortable = columnInfo.columnType != Mediachase.Web.Console.Config.ColumnType.Icon.ToString() && Convert.ToBoolean(columnInfo.allowSorting);
                        newColumn.Resizable = !(columnInfo.columnType == Mediachase.Web.Console.Config.ColumnType.Check.ToString()) && !(columnInfo.columnType == Mediachase.Web.Console.Config.ColumnType.Icon.ToString()) && Convert.ToBoolean(columnInfo.resizable);

						// Check columns are 24 wide; other columns use the parsed width, and 100
						// when it doesn't parse, e.g. "150" gives 150 and "abc" gives 100.
						int width = 0;
						if (columnInfo.columnType == Mediachase.Web.Console.Config.ColumnType.Check.ToString())
							width = 24;
						else
						if (!int.TryParse(columnInfo.width, out width))
							width = 100;

                        newColumn.Width = width;

                        gvHeaderExtender.ColumnsInfo.Add(newColumn);
					}
				}
            }
            // Header height and styles are set even when no grid definition is found.
            gvHeaderExtender.HeaderHeight = 24;
            gvHeaderExtender.StyleInfo = new GridStylesInfo(this.MainListView.HeaderCssClass, this.MainListView.GridCssClass, this.MainListView.FooterCssClass,
                this.MainListView.HeaderInnerCssClass, this.MainListView.GridInnerCssClass, this.MainListView.GridSelectedRowCssClass);
		}
		#endregion

	    protected void ddPaging_SelectedIndexChanged(object sender, EventArgs e)
	    {
	        DropDownList ddl = (DropDownList) sender;
	        // A value of -1 means every row, stored as int.MaxValue; for example, choosing 50
	        // gives a page size of 50. The size is saved per ViewId, then the pager returns to the
	        // first page and rebinds.
	        if (Convert.ToInt32(ddl.SelectedValue) != -1)
	            this.MainListView.CurrentPageSize = Convert.ToInt32(ddl.SelectedValue);
	        else
	            this.MainListView.CurrentPageSize = int.MaxValue;
	        CalretecListView.SavePageSize(this.Page, this.ViewId, this.MainListView.CurrentPageSize);
	        ResetPageNumber(true);
	    }
	}
}
