namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Static
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Security.Principal;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using global::EPiServer.Core;
    using global::EPiServer.Security;

    public class MainMenu : ControlBase
    {
        /// <summary>
        /// Active class, applied to the tabs MainMenu of Category.
        /// </summary>
        private const string ACTIVE_CLASS = "enoActive";

        /// <summary>
        /// Separator string between menu item and sub menu item.
        /// </summary>
        private const string DivSubID = "divSub";

        /// <summary>
        /// Root category (level 0).
        /// </summary>
        private PageReference prRootMenu;

        /// <summary>
        /// Checks whether there is any active node in MainMenu repeater.
        /// If there is active node no need to check all remaining nodes.
        /// </summary>
        private bool hasSetActiveMenuItem = false;

        /// <summary>
        /// Repeater to display the items in Navigator.
        /// </summary>
        protected Repeater MenuContainer;

        /// <summary>
        /// The quick search control.
        /// </summary>
        protected QuickSearch QuickSearch;

        /// <summary>
        /// Help to take random child url
        /// </summary>
        private Dictionary<PageReference, PageDataCollection> mapLevel1ToLevel3 = new Dictionary<PageReference, PageDataCollection>();

        /// <summary>
        /// Handles the Load event of the Page control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // With no current page or link there is nothing to highlight, so the menu stays
            // unbound.
            if (this.CurrentPage == null || PageReference.IsNullOrEmpty(CurrentPage.PageLink))
            {
                return;
            }

            // A page-level TopMenuContainer overrides the start page's.
            prRootMenu = CurrentPage["TopMenuContainer"] as PageReference ?? StartPageData["TopMenuContainer"] as PageReference;

            if (PageReference.IsNullOrEmpty(prRootMenu))
            {
                return;
            }

            // Only children that are visible in menus and readable by the current user become top
            // items.
            var rawPageDataItems = EPiServer.DataFactory.Instance.GetChildren(prRootMenu)
                                        .Where(p => p.VisibleInMenu && p.GetSecurityDescriptor().HasAccess(PrincipalInfo.CurrentPrincipal, AccessLevel.Read));

            /* insert the start page into the top list, provided the top-level node (Products)*/
            var treeBranchesList = rawPageDataItems.ToList();
            // The start page is always the first tab, whatever the container's children are.
            treeBranchesList.Insert(0, this.StartPageData); /* insert startPage into the top menu*/

            MenuContainer.DataSource = treeBranchesList;
            MenuContainer.DataBind();
        }

        private static List<ContentReference> GetAncestorsList(PageReference pageRefToGetFrom, bool includingItSelf)
        {
            // Ancestors come from the current page; adding the page itself lets a top item match
            // when it is the current page.
            var dataCollection = EPiServer.DataFactory.Instance.GetAncestors(pageRefToGetFrom).Select(a => a.ContentLink).ToList();
            if (includingItSelf)
            {
                dataCollection.Add(pageRefToGetFrom);
            }
                
            return dataCollection;
        }

        /// <summary>
        /// Takes care of the level 1 items (Level 1 is what we call the navigation bar items under the logo).
        /// Here we take care of menu item and sub menu rendering.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Repeater item event arguments.</param>
        protected void Menu_OnItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }

            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                var pageDataItem = e.Item.DataItem as PageData;
                if (pageDataItem == null)
                {
                    return;
                }

                /** Start dermining whether the current navigation bar menu item should be marked as active or not **/
                var rootAncestorPageRefList = GetAncestorsList(CurrentPage.PageLink, true);

                /* hard compare the pageLink value  */
                bool isTopItemStartPage = (pageDataItem.PageLink == this.StartPageData.PageLink && this.CurrentPage.PageLink == this.StartPageData.PageLink);

                // The start page is excluded here because it is an ancestor of every page and
                // would always match.
                bool isParentItemOfTheCurrentPage = (pageDataItem.PageLink != this.StartPageData.PageLink && rootAncestorPageRefList.Contains(pageDataItem.PageLink));

                /*set active only when not already set as true*/
                if (!this.hasSetActiveMenuItem)
                {
                    if (isTopItemStartPage || isParentItemOfTheCurrentPage)
                    {
                        var pageItem = e.Item.FindControl("PageItem") as System.Web.UI.HtmlControls.HtmlGenericControl;
                        pageItem.Attributes["class"] = pageItem.Attributes["class"] + " " + MainMenu.ACTIVE_CLASS;
                        this.hasSetActiveMenuItem = true;
                    }
                }
                
                /** End dermining whether the current navigation bar menu item should be active or not **/

                /*if current level1 node is start page, no need to take any action as no sub menu*/
                if (pageDataItem.PageLink.Equals(this.StartPageData.PageLink))
                {
                    return;
                }

                /*set the sub menu items*/
                HtmlGenericControl divSub = (HtmlGenericControl)e.Item.FindControl(MainMenu.DivSubID);
                var columnContainer = divSub.FindControl("ColumnContainer") as Repeater;
                // GetChildren from the base control is used here, with the same visibility and
                // access filtering applied at other levels.
                var nextLevelTreebranches = GetChildren(pageDataItem.PageLink)
                                        .Where(p => p.VisibleInMenu && p.GetSecurityDescriptor().HasAccess(PrincipalInfo.CurrentPrincipal, AccessLevel.Read))
                                        .ToList();
                // divSub stays in its markup default state when the item has no children.
                if (nextLevelTreebranches.Count > 0) /** Show the sub menu items by employing a nested repeater **/
                {
                    columnContainer.DataSource = nextLevelTreebranches;
                    columnContainer.DataBind();
                    divSub.Visible = true;
                }

                /* Set the page link of menu item that should aim to a random deep child item */
                var menuItemHyperLink = e.Item.FindControl("lnkMainMenuItem") as HyperLink;
                // This runs after the nested DataBind above, which fills mapLevel1ToLevel3 for
                // this item; moving it earlier leaves the plain item link.
                menuItemHyperLink.NavigateUrl = this.BuildRandomLinkOfLevel1MenuItem(pageDataItem);
            }
        }

        /// <summary>
        /// Build the link for Top Menu Item
        /// It makes the uri pointing to a random child
        /// </summary>
        /// <param name="pageDataItem">Top menu item</param>
        /// <returns>Uri of top menu item</returns>
        private string BuildRandomLinkOfLevel1MenuItem(PageData pageDataItem)
        {
            // Falls back to the item's own URL when no grandchildren were collected.
            if (this.mapLevel1ToLevel3.ContainsKey(pageDataItem.PageLink))
            {
                var childrenPages = mapLevel1ToLevel3[pageDataItem.PageLink];
                if (childrenPages.Count > 0)
                {
                    // A new Random per call picks an index from 0 to Count−1, so each render can
                    // link a different deep page.
                    var item = new System.Random().Next(0, childrenPages.Count);
                    var childPage = childrenPages[item];
                    return childPage.LinkURL;
                }
            }

            return pageDataItem.LinkURL;
        }

        /// <summary>
        /// Binds the data to the inner repeater that shows the sub menu items.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Web.UI.WebControls.RepeaterItemEventArgs"/> instance containing the event data.</param>
        protected void ColumnContainer_OnItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }

            var parentPageData = e.Item.DataItem as PageData; /** Parent page data (Which is Level 2 of the current page being rendered) **/

            // Deferred query: it is evaluated again for the map, Count and DataBind.
            var childResults = from p in GetChildren(parentPageData.PageLink)
                               where p.VisibleInMenu == true
                                     && p.GetSecurityDescriptor().HasAccess(PrincipalInfo.CurrentPrincipal, AccessLevel.Read)
                               select p;

            // The key is the level-1 parent, so all grandchildren of one tab collect into the same
            // list.
            if (this.mapLevel1ToLevel3.Keys.Contains(parentPageData.ParentLink))
            {
                this.mapLevel1ToLevel3[parentPageData.ParentLink].Add(new PageDataCollection(childResults));
            }
            else
            {
                this.mapLevel1ToLevel3.Add(parentPageData.ParentLink, new PageDataCollection(childResults));
            }

            var itemContainer = e.Item.FindControl("ItemContainer") as Repeater;
            // Level-2 columns with no visible children hide their inner item list.
            if (childResults.Count() > 0)
            {
                itemContainer.DataSource = childResults;
                itemContainer.DataBind();
            }
            else /** hide the item container if no items */
            {
                itemContainer.Visible = false;
            }
        }
    }
}
