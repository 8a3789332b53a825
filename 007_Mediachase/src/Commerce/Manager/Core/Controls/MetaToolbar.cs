using System;
using System.Collections.Generic;
using System.Web.UI;
using Mediachase.BusinessFoundation;
using Mediachase.BusinessFoundation.XmlObjectModel;

namespace Mediachase.Commerce.Manager.Core.Controls
{
	/// <summary>
	/// The toolbar of a list view, built from the toolbar that the view configuration gives for the
	/// view, class and place: its buttons run their commands through the page's command manager,
	/// with the grid and container ids as parameters.
	/// </summary>
	public class MetaToolbar : Control
	{
		public string ViewName
		{
			get { return ViewState["ViewName"] as string ?? String.Empty; }
			set { ViewState["ViewName"] = value; }
		}

		public string ClassName
		{
			get { return ViewState["ClassName"] as string ?? String.Empty; }
			set { ViewState["ClassName"] = value; }
		}

		public string PlaceName
		{
			get { return ViewState["PlaceName"] as string ?? String.Empty; }
			set { ViewState["PlaceName"] = value; }
		}

		public string GridClientId
		{
			get { return ViewState["GridClientId"] as string ?? String.Empty; }
			set { ViewState["GridClientId"] = value; }
		}

		public string ContainerId
		{
			get { return ViewState["ContainerId"] as string ?? String.Empty; }
			set { ViewState["ContainerId"] = value; }
		}

		/// <summary>
		/// Gets or sets whether the toolbar is built in PreRender instead of when it is bound.
		/// </summary>
		public bool BindInPreRender
		{
			get { return ViewState["BindInPreRender"] != null && (bool)ViewState["BindInPreRender"]; }
			set { ViewState["BindInPreRender"] = value; }
		}

		private bool _bound;

		public override void DataBind()
		{
			base.DataBind();
			_bound = true;
			if (!BindInPreRender)
				BindToolbar();
		}

		protected override void OnPreRender(EventArgs e)
		{
			if (BindInPreRender && _bound)
				BindToolbar();
			base.OnPreRender(e);
		}

		private void BindToolbar()
		{
			Controls.Clear();
			Toolbar toolbar = XmlModelHelper.GetToolbar(ViewName, PlaceName, ClassName);
			if (toolbar == null || toolbar.Items == null)
				return;

			JsToolbar jsToolbar = new JsToolbar();
			foreach (ToolBarItem item in toolbar.Items)
			{
				if (item is Splitter)
				{
					jsToolbar.McToolbarItems.Add(new McToolbarItem(McToolbarItemType.Splitter));
					continue;
				}
				McToolbarItem toolbarItem = new McToolbarItem(item.text, item is Text ? McToolbarItemType.Text : McToolbarItemType.Button, item.imageUrl ?? String.Empty);
				toolbarItem.Id = item.id ?? String.Empty;
				toolbarItem.CssClass = item.cssClass ?? String.Empty;
				toolbarItem.Tooltip = item.tooltip ?? String.Empty;
				if (!String.IsNullOrEmpty(item.commandName) && Page != null)
				{
					Dictionary<string, string> parameters = new Dictionary<string, string>();
					// A list without its grid's table gives no grid id: the command's own GridId parameter names the grid.
					if (!String.IsNullOrEmpty(GridClientId))
						parameters.Add("GridId", GridClientId);
					parameters.Add("ContainerId", ContainerId);
					toolbarItem.Handler = String.Format("function(){{{0}}}", CommandManager.GetCurrent(Page).AddCommand(ClassName, ViewName, PlaceName, item.commandName, parameters));
				}
				jsToolbar.McToolbarItems.Add(toolbarItem);
			}
			Controls.Add(jsToolbar);
		}
	}
}
