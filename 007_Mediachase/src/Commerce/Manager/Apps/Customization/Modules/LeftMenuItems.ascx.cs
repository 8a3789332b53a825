/*
 * Flattens the LeftMenu navigation into a table of tabs and their nested links, then binds it to
 * the list view. Each tab row is followed depth-first by its links. FullId paths are joined with
 * "/", titles are indented by depth, and a link's hidden state is passed down to all its
 * descendants. Odd flips once per tab, so a tab and all its links share one shading. The table is
 * rebuilt on first load, on command-manager postbacks, on paging and sorting, and at LoadComplete
 * when the grid bind flag is set.
 */
using System;
using System.Data;
using System.Globalization;
using System.Xml;
using System.Xml.XPath;
using Mediachase.BusinessFoundation;
using Mediachase.Commerce.Customers.Profile;
using Mediachase.Commerce.Customization;
using Mediachase.Commerce.Security;
using Mediachase.Ibn.Web.UI;
using Mediachase.Web.Console.BaseClasses;
using Mediachase.Web.Console.Common;
using Mediachase.Web.Console.Controls;
using Mediachase.BusinessFoundation.XmlObjectModel;

namespace Mediachase.Commerce.Manager.Apps.Customization.Modules
{
	/// <summary>
	/// Lists the left menu items.
	/// </summary>
	public partial class LeftMenuItems : MCDataBoundControl
	{
		protected Mediachase.Commerce.Customers.Profile.CustomerProfileWrapper pc = SecurityContext.Current.CurrentUserProfile as CustomerProfileWrapper;

		#region EventHandler

		protected void Page_Load(object sender, System.EventArgs e)
		{
			// Rebinds on first load, or when the postback target is the page's command manager.
			if (!IsPostBack || String.Compare(Request.Form["__EVENTTARGET"], CommandManager.GetCurrent(this.Page).ID, false) == 0)
			{
				LoadDataAndDataBind(MyListView.CurrentListView.SortExpression);
			}
		}

		#endregion

		#region Private Methods
		private void LoadDataAndDataBind(string sortExpression)
		{
			// Order is a string column, so sorting on it is textual: "10" sorts before "9".
			DataTable dt = new DataTable();
			dt.Columns.Add(new DataColumn("Id", typeof(string)));
			dt.Columns.Add(new DataColumn("FullId", typeof(string)));
			dt.Columns.Add(new DataColumn("Title", typeof(string)));
			dt.Columns.Add(new DataColumn("Order", typeof(string)));
			dt.Columns.Add(new DataColumn("Hidden", typeof(bool)));
			dt.Columns.Add(new DataColumn("HiddenParent", typeof(bool)));
			dt.Columns.Add(new DataColumn("HiddenLayer", typeof(string)));
			dt.Columns.Add(new DataColumn("Added", typeof(bool)));
			dt.Columns.Add(new DataColumn("AddedLayer", typeof(string)));
			dt.Columns.Add(new DataColumn("Changed", typeof(bool)));
			dt.Columns.Add(new DataColumn("ChangedLayer", typeof(string)));
			dt.Columns.Add(new DataColumn("Odd", typeof(bool)));	
			bool odd = true;
			// Loads the navigation named LeftMenu. A null result, or one without tabs, binds an
			// empty table.
			Mediachase.BusinessFoundation.XmlObjectModel.Navigation navigation = Mediachase.BusinessFoundation.XmlObjectModel.XmlModelHelper.GetNavigation("LeftMenu", string.Empty, true);

			if (navigation != null && navigation.Tabs != null)
			{
				// Process forest
				foreach (Mediachase.BusinessFoundation.XmlObjectModel.Tab tabItem in navigation.Tabs.Tab)
				{
					// A null tab id becomes an empty string, and so does its FullId.
					string tabId = String.IsNullOrEmpty(tabItem.id) ? string.Empty : tabItem.id;

					DataRow row = dt.NewRow();
					row["Id"] = tabId;
					row["FullId"] = tabId;
					// Tab titles are resolved through resource lookup and are not indented.
					row["Title"] = (String.IsNullOrEmpty(tabItem.text) ? String.Empty : UtilHelper.GetResFileString(tabItem.text));
					row["Order"] = tabItem.order.ToString();
					// Tab rows are never marked hidden, and neither are their parents.
					row["Hidden"] = false;
					row["HiddenParent"] = false;
					row["Changed"] = GetAttributeValueFromTab(tabItem, "changed");
					row["Odd"] = odd;
					row["Added"] = GetAttributeValueFromTab(tabItem, "added");
					dt.Rows.Add(row);

					// Starts at level 0. ProcessChildren raises it to 1, so the first links get
					// 20px padding.
					if (tabItem.Items != null)
						ProcessChildren(dt, tabItem.Items, tabId, false, 0, odd);
					// Flipped only after all of the tab's descendants are added, so they share its
					// shading.
					odd = !odd;
				}
			}

			DataView dv = dt.DefaultView;
			// Only the view is sorted. An empty expression keeps the depth-first insertion order.
			dv.Sort = sortExpression;

			MyListView.DataSource = dv;
			// FullId is the row key because it holds the whole path, while Id is only the last
			// segment.
			MyListView.CurrentListView.PrimaryKeyId = CalretecListView.MakePrimaryKeyIdString(new string[] { "FullId" });
			MyListView.DataBind();
		}

		/// <summary>
		/// Raises level before the loop, so depth n gets n*20px padding: children get 20px,
		/// grandchildren 40px. Each child's path extends the parent's, for example "Catalog"
		/// becomes "Catalog/Products". A link is passed down as hidden if it or any ancestor is
		/// hidden.
		/// </summary>
		private void ProcessChildren(DataTable dt, Mediachase.BusinessFoundation.XmlObjectModel.Link[] tab, string path, bool hiddenParent, int level, bool odd)
		{
			level++;

			foreach (Mediachase.BusinessFoundation.XmlObjectModel.Link link in tab)
			{
				bool linkHidden = GetAttributeValueFromLink(link, "hidden");
				string linkId = String.IsNullOrEmpty(link.id) ? string.Empty : link.id;
				string linkPath = path + "/" + linkId;

				DataRow row = dt.NewRow();
				row["Id"] = linkId;
				row["FullId"] = linkPath;
				row["Title"] = string.Format(CultureInfo.InvariantCulture, "<span style=\"padding-left:{0}px;\">{1}</span>", (level * 20), UtilHelper.GetResFileString(link.text));
				row["Order"] = link.order.ToString();
				row["Hidden"] = linkHidden;
				row["HiddenParent"] = hiddenParent;
				row["Changed"] = GetAttributeValueFromLink(link, "changed").ToString();
				row["Odd"] = odd;
				row["Added"] = GetAttributeValueFromLink(link, "added").ToString();
				dt.Rows.Add(row);

				if (link.Items != null)
					ProcessChildren(dt, link.Items, linkPath, (linkHidden || hiddenParent), level, odd);
			}
		}

		/// <summary>
		/// Searches the tab's extra attributes for the first one with the given name. A missing or
		/// empty value gives false. Any other value goes to bool.Parse, which throws for text other
		/// than true or false.
		/// </summary>
		private bool GetAttributeValueFromTab(Mediachase.BusinessFoundation.XmlObjectModel.Tab tab, string attrName)
		{
			string s = string.Empty;
			if (tab.allElements != null)
			{
				foreach (XmlAttribute attr in tab.allElements)
				{
					if (attr.Name == attrName)
					{
						s = attr.Value;
						break;
					}
				}
			}

			return (!string.IsNullOrEmpty(s) && bool.Parse(s));
		}

        /// <summary>
        /// Same lookup as for tabs, applied to a link's extra attributes.
        /// </summary>
        private bool GetAttributeValueFromLink(Mediachase.BusinessFoundation.XmlObjectModel.Link link, string attrName)
		{
			string s = string.Empty;
			if (link.allElements != null)
			{
				foreach (XmlAttribute attr in link.allElements)
				{
					if (attr.Name == attrName)
					{
						s = attr.Value;
						break;
					}
				}
			}

            return (!string.IsNullOrEmpty(s) && bool.Parse(s));
		}

		private void ProcessChildren(DataTable dt, XPathNavigator linkItem, string path, bool hiddenParent, int level, bool odd)
		{
			level++;

			foreach (XPathNavigator nav in linkItem.SelectChildren(string.Empty, string.Empty))
			{
				bool linkHidden;
				bool.TryParse(nav.GetAttribute("hidden", String.Empty), out linkHidden);
				string linkId = nav.GetAttribute("id", String.Empty);
				string linkPath = path + "/" + linkId;

				DataRow row = dt.NewRow();
				row["Id"] = linkId;
				row["FullId"] = linkPath;
				row["Title"] = string.Format(CultureInfo.InvariantCulture, "<span style=\"padding-left:{0}px;\">{1}</span>", (level * 20), UtilHelper.GetResFileString(nav.GetAttribute("text", String.Empty)));
				row["Order"] = nav.GetAttribute("order", String.Empty);
				row["Hidden"] = linkHidden;
				row["HiddenParent"] = hiddenParent;
				bool liChanged;
				bool.TryParse(nav.GetAttribute("changed", String.Empty), out liChanged);
				row["Changed"] = liChanged;
				row["Odd"] = odd;
				string liAdded = nav.GetAttribute("added", String.Empty);
                if (String.IsNullOrEmpty(liAdded))
                    row["Added"] = false;
                else
				    row["Added"] = bool.Parse(liAdded);
				dt.Rows.Add(row);

				ProcessChildren(dt, nav, linkPath, (linkHidden || hiddenParent), level, odd);
			}
		}
		#endregion

		#region Control Method and Event Handlers
		/// <summary>
		/// The handlers are attached during Init, so they are in place before the list view raises
		/// paging or sorting events.
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			MyListView.CurrentListView.PagePropertiesChanged += new EventHandler(CurrentListView_PagePropertiesChanged);
			MyListView.CurrentListView.Sorting += new EventHandler<System.Web.UI.WebControls.ListViewSortEventArgs>(CurrentListView_Sorting);
			this.Page.LoadComplete += new EventHandler(Page_LoadComplete);

			base.OnInit(e);
		}


		/// <summary>
		/// Paging rebinds with the current sort expression.
		/// </summary>
		void CurrentListView_PagePropertiesChanged(object sender, System.EventArgs e)
		{
			LoadDataAndDataBind(MyListView.CurrentListView.SortExpression);
		}

		void CurrentListView_Sorting(object sender, System.Web.UI.WebControls.ListViewSortEventArgs e)
		{
			// Rebinds only when the requested expression matches a sortable admin-view column,
			// compared without regard to case. A descending sort on Title, for example, becomes
			// "Title DESC".
			foreach (Mediachase.Web.Console.Config.ViewColumn viewColumn in MyListView.CurrentListView.GetAdminView().Columns)
			{
				if (viewColumn.AllowSorting && String.Compare(viewColumn.GetSortExpression(), e.SortExpression, true) == 0)
				{
					string se = e.SortExpression + " " + (e.SortDirection == System.Web.UI.WebControls.SortDirection.Descending ? "DESC" : "ASC");

					LoadDataAndDataBind(se);
				}
			}
		}
		#endregion

		private void Page_LoadComplete(object sender, EventArgs e)
		{
			// Runs after all Load handlers. It rebinds when the bind flag is set for this list
			// view on a postback, or when the command manager posted back, then refreshes the
			// update panel so the new rows reach the client.
			if ((IsPostBack && ManagementHelper.GetBindGridFlag(MyListView.CurrentListView.ID)) || String.Compare(Request.Form["__EVENTTARGET"], CommandManager.GetCurrent(this.Page).ID, false) == 0)
			{
				LoadDataAndDataBind(MyListView.CurrentListView.SortExpression);
				MyListView.MainUpdatePanel.Update();
			}
		}
	}
}
