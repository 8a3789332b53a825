using System;
using System.Collections.Generic;
using System.Web.UI;
using Mediachase.BusinessFoundation;
using Mediachase.BusinessFoundation.XmlObjectModel;

namespace Mediachase.Commerce.Manager.Core.Controls
{
	/// <summary>
	/// The toolbar of a view's place, from the view configuration: on data binding it shows the
	/// toolbar's items, each button running its command through the page's command manager with
	/// the grid's client id and the container id as arguments; a button whose command the command
	/// manager does not enable is left out.
	/// </summary>
	public class MetaToolbar : UserControl
	{
		/// <summary>Gets or sets the view whose toolbar is shown.</summary>
		public string ViewName
		{
			get { return ViewState["ViewName"] as string ?? String.Empty; }
			set { ViewState["ViewName"] = value; }
		}

		/// <summary>Gets or sets the place of the view.</summary>
		public string PlaceName
		{
			get { return ViewState["PlaceName"] as string ?? String.Empty; }
			set { ViewState["PlaceName"] = value; }
		}

		/// <summary>Gets or sets the client id of the grid the commands act on.</summary>
		public string GridClientId
		{
			get { return ViewState["GridClientId"] as string ?? String.Empty; }
			set { ViewState["GridClientId"] = value; }
		}

		/// <summary>Gets or sets the id of the item the view is shown for, inside another view.</summary>
		public string ContainerId
		{
			get { return ViewState["ContainerId"] as string ?? String.Empty; }
			set { ViewState["ContainerId"] = value; }
		}

		/// <summary>
		/// Builds the toolbar of <see cref="ViewName"/> and <see cref="PlaceName"/>.
		/// </summary>
		protected override void OnDataBinding(EventArgs e)
		{
			base.OnDataBinding(e);
			Controls.Clear();

			Toolbar toolbar = XmlModelHelper.GetToolbar(ViewName, PlaceName, null);
			if (toolbar == null || toolbar.Items == null)
				return;

			JsToolbar jsToolbar = new JsToolbar();
			foreach (ToolBarItem item in toolbar.Items)
			{
				McToolbarItem toolbarItem = new McToolbarItem();
				toolbarItem.Id = item.id ?? String.Empty;
				toolbarItem.Text = item.text ?? String.Empty;
				toolbarItem.ImageUrl = item.imageUrl ?? String.Empty;
				toolbarItem.CssClass = item.cssClass ?? String.Empty;
				toolbarItem.Tooltip = item.tooltip ?? String.Empty;
				if (item is Splitter)
				{
					toolbarItem.ItemType = McToolbarItemType.Splitter;
				}
				else if (String.IsNullOrEmpty(item.commandName))
				{
					toolbarItem.ItemType = McToolbarItemType.Text;
				}
				else
				{
					Dictionary<string, string> args = new Dictionary<string, string>();
					args.Add("GridClientId", GridClientId);
					args.Add("ContainerId", ContainerId);
					bool isEnabled;
					toolbarItem.ItemType = McToolbarItemType.Button;
					toolbarItem.Handler = CommandManager.GetCurrent(Page).AddCommand(String.Empty, ViewName, PlaceName, new CommandParameters(item.commandName, args), out isEnabled);
					if (!isEnabled)
						continue;
				}
				jsToolbar.McToolbarItems.Add(toolbarItem);
			}
			Controls.Add(jsToolbar);
		}
	}
}
