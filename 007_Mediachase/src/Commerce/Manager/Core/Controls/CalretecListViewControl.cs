using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using Mediachase.Web.Console.BaseClasses;
using Mediachase.Web.Console.Controls;

namespace Mediachase.Commerce.Manager.Core.Controls
{
	/// <summary>
	/// The console's list module: a <see cref="CalretecListView"/> of the configured view (app,
	/// view and place) with its pager, inside an update panel. The lists of the apps bind their
	/// rows through it.
	/// </summary>
	public class CalretecListViewControl : BaseUserControl
	{
		private UpdatePanel _mainUpdatePanel;
		private CalretecListView _mainListView;
		private DataPager _pager;

		/// <summary>
		/// Gets or sets the app of the view.
		/// </summary>
		public string AppId
		{
			get { return CurrentListView.AppId; }
			set { CurrentListView.AppId = value; }
		}

		/// <summary>
		/// Gets or sets the app (module) the list belongs to; the same as <see cref="AppId"/>.
		/// </summary>
		public string Module
		{
			get { return AppId; }
			set { AppId = value; }
		}

		/// <summary>
		/// Gets or sets the id of the view.
		/// </summary>
		public string ViewId
		{
			get { return CurrentListView.ViewId; }
			set { CurrentListView.ViewId = value; }
		}

		/// <summary>
		/// Gets or sets the place of the view.
		/// </summary>
		public string PlaceName
		{
			get { return CurrentListView.PlaceName; }
			set { CurrentListView.PlaceName = value; }
		}

		/// <summary>
		/// Gets or sets the Business Foundation class of the view; empty for a system view.
		/// </summary>
		public string ClassName
		{
			get { return CurrentListView.ClassName; }
			set { CurrentListView.ClassName = value; }
		}

		/// <summary>
		/// Gets or sets whether the view's toolbar shows above the list.
		/// </summary>
		public bool ShowTopToolbar
		{
			get { return ViewState["ShowTopToolbar"] != null && (bool)ViewState["ShowTopToolbar"]; }
			set { ViewState["ShowTopToolbar"] = value; }
		}

		/// <summary>
		/// Gets or sets the id of the item the list is shown for, inside another view.
		/// </summary>
		public string ContainerId
		{
			get { return ViewState["__ContainerId"] as string ?? String.Empty; }
			set { ViewState["__ContainerId"] = value; }
		}

		/// <summary>
		/// Gets or sets the key columns of the rows (see <see cref="CalretecListView.MakePrimaryKeyIdString"/>).
		/// </summary>
		public string PrimaryKeyId
		{
			get { return CurrentListView.PrimaryKeyId; }
			set { CurrentListView.PrimaryKeyId = value; }
		}

		/// <summary>
		/// Gets the list view.
		/// </summary>
		public CalretecListView CurrentListView
		{
			get
			{
				EnsureChildControls();
				return _mainListView;
			}
		}

		/// <summary>
		/// Gets the list's pager.
		/// </summary>
		public DataPager CurrentPager
		{
			get
			{
				EnsureChildControls();
				return _pager;
			}
		}

		/// <summary>
		/// Gets the update panel the list renders in.
		/// </summary>
		public UpdatePanel MainUpdatePanel
		{
			get
			{
				EnsureChildControls();
				return _mainUpdatePanel;
			}
		}

		/// <summary>
		/// Gets or sets the id of the data source control of the rows.
		/// </summary>
		public string DataSourceID
		{
			get { return CurrentListView.DataSourceID; }
			set { CurrentListView.DataSourceID = value; }
		}

		/// <summary>
		/// Gets or sets the rows.
		/// </summary>
		public object DataSource
		{
			get { return CurrentListView.DataSource; }
			set { CurrentListView.DataSource = value; }
		}

		/// <summary>
		/// Gets or sets the table of the data source that holds the rows.
		/// </summary>
		public string DataMember
		{
			get { return CurrentListView.DataMember; }
			set { CurrentListView.DataMember = value; }
		}

		/// <summary>
		/// Goes back to the list's first page.
		/// </summary>
		public void ResetPageNumber()
		{
			CurrentPager.SetPageProperties(0, CurrentListView.CurrentPageSize, false);
		}

		/// <summary>
		/// Creates the update panel, the list view and its pager.
		/// </summary>
		protected override void CreateChildControls()
		{
			_mainUpdatePanel = new UpdatePanel();
			_mainUpdatePanel.ID = "panelMainListView";
			// Its owners refresh it themselves (MainUpdatePanel.Update() after a command), which needs conditional updates.
			_mainUpdatePanel.UpdateMode = UpdatePanelUpdateMode.Conditional;
			_mainListView = new CalretecListView();
			_mainListView.ID = "MainListView";
			_pager = new DataPager();
			_pager.ID = "mainListViewPager2";
			// A page of the list's page size (the data pager's own default is 10 rows), with links to the other pages.
			_pager.PageSize = _mainListView.CurrentPageSize;
			_pager.Fields.Add(new NumericPagerField());
			_mainUpdatePanel.ContentTemplateContainer.Controls.Add(_mainListView);
			_mainUpdatePanel.ContentTemplateContainer.Controls.Add(_pager);
			Controls.Add(_mainUpdatePanel);
			_pager.PagedControlID = _mainListView.ID;
		}

		/// <summary>
		/// Binds the list view to its rows.
		/// </summary>
		public override void DataBind()
		{
			CurrentListView.DataBind();
		}
	}
}
