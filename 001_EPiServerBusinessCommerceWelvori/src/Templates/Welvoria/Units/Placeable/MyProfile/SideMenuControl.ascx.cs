/*
 * Builds the profile side menu from the site map. It uses the pages beside the current page (the
 * children of its parent node), or the root's children when the current page has no node. Only
 * pages that exist and are visible in menus are kept. The item for the current page is selected,
 * except that an order-detail page selects the item for the start page's MyOrderPage link instead.
 * Binding happens once, in CreateChildControls.
 */
using EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Pages;
using EPiServer.Core;
using EPiServer.DataAbstraction;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections.Generic;

namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.MyProfile
{
    public class SideMenuControl : ControlBase
    {
    	private const string OrderDetailPageTypeName = "OrderDetailPage";
		protected ListView MenuListView;
		protected SiteMapDataSource MenuDataSource;

		protected void Page_Load(object sender, EventArgs e)
		{

		}

		protected override void CreateChildControls()
		{
			// The ChildControlsCreated guard keeps the menu from being bound twice when child
			// controls are requested more than once.
			if (!ChildControlsCreated)
			{
				BindMenu();
				base.CreateChildControls();
				ChildControlsCreated = true;
			}
		}

		private void BindMenu()
		{
			var items = GetMenuItems();
			MenuListView.DataSource = items;
			var index = -1;

			index = GetMenuIndex(items);
			
			if (index >= 0)
			{
				MenuListView.SelectedIndex = index;
			}
			MenuListView.DataBind();
		}

		private List<MenuItem> GetMenuItems()
		{
			var menuItems = new List<MenuItem>();

			var currentPage = CurrentPage;
			if (currentPage != null)
			{
				var nodesList = new List<SiteMapNode>();
				SiteMapNode iteratingNode = null;
				var currentNode = MenuDataSource.Provider.FindSiteMapNodeFromKey(currentPage.PageLink.ID.ToString());
				
				if (currentNode == null)
				{
					iteratingNode = MenuDataSource.Provider.RootNode;
				}
				else
				{
					iteratingNode = currentNode.ParentNode;
				}

				foreach (SiteMapNode menuNode in iteratingNode.ChildNodes)
				{
					int pageLinkId = 0;
		            // Node keys are page IDs; a key that does not parse, or parses to 0, is
		            // skipped.
		            int.TryParse(menuNode.Key, out pageLinkId);

		            if (pageLinkId == 0)
		            {
		                continue;
		            }
		            
					var menuPage = DataFactory.Instance.GetPage(new PageReference(pageLinkId));

		            if (menuPage != null && menuPage.VisibleInMenu)
		            {
		                nodesList.Add(menuNode);
		            }
				}
				menuItems = SetMenuItemsCollection(nodesList);
			}
			return menuItems;
		}

		/// <summary>
		/// Each MenuItem takes the node's title as its text, its key as its value and its URL, in
		/// node order.
		/// </summary>
		private static List<MenuItem> SetMenuItemsCollection(IList<SiteMapNode> nodes)
		{
			var items = new List<MenuItem>();
			for (int i = 0; i < nodes.Count; i++)
			{
				SiteMapNode node = nodes[i];
				MenuItem mi = new MenuItem(node.Title, node.Key)
				{
					NavigateUrl = node.Url
				};
				items.Add(mi);
			}
			return items;
		}

		/// <summary>
		/// Returns null unless the start page has the property, the property has a value and its
		/// type is PageReference.
		/// </summary>
		private PageReference GetPageReferencePropertyValue(string propertyName)
		{
			var prop = StartPageData.Property[propertyName];
			if (prop != null && !prop.IsNull && prop.PropertyValueType == typeof(PageReference))
			{
				return prop.Value as PageReference;
			}
			return null;
		}
		
		private IContentTypeRepository PageTypeRepository
		{
			get { return Locate.ContentTypeRepository(); }
		}

		/// <summary>
		/// Compares the page ID as a string with each item's Value. For an order-detail page whose
		/// MyOrderPage link has ID 17, the value becomes "17" and the item whose value is "17" is
		/// selected. No match returns -1, which BindMenu leaves unselected.
		/// </summary>
		protected int GetMenuIndex(List<MenuItem> items)
		{
			string value = CurrentPage.PageLink.ID.ToString();
			// The content type is loaded through the repository on each call.
			var orderDetailsPageType = PageTypeRepository.Load(OrderDetailPageTypeName);
			
			if (CurrentPage.PageTypeID == orderDetailsPageType.ID)
			{
				var MyOrderPageLink = GetPageReferencePropertyValue("MyOrderPage");
				if (!PageReference.IsNullOrEmpty(MyOrderPageLink))
				{
					value = MyOrderPageLink.ID.ToString();
				}
			}

			if (string.IsNullOrEmpty(value))
			{
				return -1;
			}

			var i = 0;
			foreach (var item in items)
			{
				if (item.Value.Equals(value))
				{
					return i;
				}
				i++;
			}
			return -1;
		}
    }
}
