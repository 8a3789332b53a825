using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using EPiServer;
using EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.PageTypes;
using EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.MyProfile;
using EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Static;
using EPiServer.Core;
using EPiServer.DataAbstraction;
using EPiServer.DataAccess;
using EPiServer.Security;
using EPiServer.ServiceLocation;
using EPiServer.Web;
using EPiServer.Web.WebControls;
using Xunit;

namespace Commerce.Tests.Part001
{
    /// <summary>
    /// The menus' own logic on a content tree of the host: the main menu's tabs, the active tab and its sub menu, the
    /// side menu's selected item and the breadcrumbs. The repeaters get the controls that the menu's markup places in each item.
    /// </summary>
    [Collection("ServiceLocator")]
    public class MenuTests : IDisposable
    {
        private readonly ContentReference _startPage = SiteDefinition.Current.StartPage;
        private readonly HomePage _start;

        public MenuTests()
        {
            _start = DataFactory.Instance.GetDefault<HomePage>(ContentReference.RootPage);
            _start.Name = "Home";
            _start.LinkURL = "/";
            SiteDefinition.Current.StartPage = Save(_start);
        }

        public void Dispose()
        {
            SiteDefinition.Current.StartPage = _startPage;
        }

        private static PageReference Save(PageData page) =>
            new PageReference(DataFactory.Instance.Save(page, SaveAction.Publish, AccessLevel.NoAccess));

        private static StandardPage Add(PageReference parent, string name, bool visible = true)
        {
            var page = DataFactory.Instance.GetDefault<StandardPage>(parent);
            page.Name = name;
            page.LinkURL = "/" + name.ToLowerInvariant() + "/";
            page.VisibleInMenu = visible;
            Save(page);
            return page;
        }

        /// <summary>Builds a template's item from a function, as the markup's template does.</summary>
        private sealed class Template : ITemplate
        {
            private readonly Action<Control> _build;
            public Template(Action<Control> build) { _build = build; }
            public void InstantiateIn(Control container) => _build(container);
        }

        private sealed class Menu : MainMenu
        {
            public Menu(PageData current)
            {
                Page = new PageBase { CurrentPage = current };
                MenuContainer = new Repeater();
                MenuContainer.ItemDataBound += Menu_OnItemDataBound;
                MenuContainer.ItemTemplate = new Template(item =>
                {
                    item.Controls.Add(new HtmlGenericControl("li") { ID = "PageItem" });
                    item.Controls.Add(new HyperLink { ID = "lnkMainMenuItem" });
                    var columns = new Repeater { ID = "ColumnContainer", ItemTemplate = new Template(column => column.Controls.Add(new Repeater { ID = "ItemContainer" })) };
                    columns.ItemDataBound += ColumnContainer_OnItemDataBound;
                    var sub = new HtmlGenericControl("div") { ID = "divSub", Visible = false };
                    sub.Controls.Add(columns);
                    item.Controls.Add(sub);
                });
            }

            public RepeaterItemCollection Tabs()
            {
                Page_Load(this, EventArgs.Empty);
                return MenuContainer.Items;
            }
        }

        [Fact]
        public void TheMainMenuListsTheStartPageAndTheContainersVisibleChildrenAndMarksTheTabAboveTheCurrentPage()
        {
            var container = Add(ContentReference.RootPage, "Products");
            _start["TopMenuContainer"] = container.PageLink;
            Save(_start);
            var red = Add(container.PageLink, "Red");
            var white = Add(container.PageLink, "White");
            Add(container.PageLink, "Hidden", false);
            var spain = Add(red.PageLink, "Spain");
            var rioja = Add(spain.PageLink, "Rioja");

            var tabs = new Menu(rioja).Tabs();
            Assert.Equal(new[] { "Home", "Red", "White" }, tabs.Cast<RepeaterItem>().Select(t => ((PageData)t.DataItem).Name));
            Func<int, string> cssClass = i => ((HtmlGenericControl)tabs[i].FindControl("PageItem")).Attributes["class"] ?? "";
            Assert.DoesNotContain("enoActive", cssClass(0));
            Assert.Contains("enoActive", cssClass(1));
            Assert.DoesNotContain("enoActive", cssClass(2));
            // The active tab opens its sub menu (its children, with their visible children) and links to a page two
            // levels below it; a tab without children keeps its own link and no sub menu.
            Assert.True(tabs[1].FindControl("divSub").Visible);
            Assert.Equal("Spain", ((PageData)((Repeater)tabs[1].FindControl("ColumnContainer")).Items[0].DataItem).Name);
            Assert.Equal(rioja.LinkURL, ((HyperLink)tabs[1].FindControl("lnkMainMenuItem")).NavigateUrl);
            Assert.False(tabs[2].FindControl("divSub").Visible);
            Assert.Equal(white.LinkURL, ((HyperLink)tabs[2].FindControl("lnkMainMenuItem")).NavigateUrl);

            // On the start page its own tab is the active one.
            Assert.Contains("enoActive", ((HtmlGenericControl)new Menu(_start).Tabs()[0].FindControl("PageItem")).Attributes["class"]);
        }

        private sealed class SideMenu : SideMenuControl
        {
            public SideMenu(PageData current) { Page = new PageBase { CurrentPage = current }; }
            public int Selected(List<MenuItem> items) => GetMenuIndex(items);
        }

        [Fact]
        public void TheSideMenuSelectsTheCurrentPageAndForAnOrderDetailTheStartPagesMyOrdersPage()
        {
            var previous = ServiceLocator.Current;
            ServiceLocator.SetLocator(new Part012.OverridingLocator(previous, new Dictionary<Type, object> { { typeof(IContentTypeRepository), new ContentTypeRepository() } }));
            try
            {
                var settings = Add(_start.PageLink, "Settings");
                var orders = Add(_start.PageLink, "Orders");
                var detail = DataFactory.Instance.GetDefault<OrderDetailPage>(orders.PageLink);
                detail.Name = "Order";
                Save(detail);
                var items = new List<MenuItem> { new MenuItem("Settings", settings.PageLink.ID.ToString()), new MenuItem("Orders", orders.PageLink.ID.ToString()) };

                Assert.Equal(0, new SideMenu(settings).Selected(items));
                Assert.Equal(1, new SideMenu(orders).Selected(items));
                // Without the start page's my-orders link an order detail page selects nothing.
                Assert.Equal(-1, new SideMenu(detail).Selected(items));
                _start.MyOrderPage = orders.PageLink;
                Save(_start);
                Assert.Equal(1, new SideMenu(detail).Selected(items));
                Assert.Equal(-1, new SideMenu(_start).Selected(items));
            }
            finally
            {
                ServiceLocator.SetLocator(previous);
            }
        }

        internal sealed class Crumbs : BreadCrumbs
        {
            public Crumbs(PageData current) { Page = new PageBase { CurrentPage = current }; EpiBreadCrumps = new PageList(); }

            public string Trail()
            {
                OnLoad(EventArgs.Empty);
                return string.Join(" > ", ((List<PageData>)EpiBreadCrumps.DataSource).Select(GetElements));
            }
        }

        [Fact]
        public void TheBreadcrumbsLinkThePagesFromTheStartPageDownToTheCurrentOneAndStopAtAParentHiddenFromMenus()
        {
            var previous = ServiceLocator.Current;
            ServiceLocator.SetLocator(new Part012.OverridingLocator(previous, new Dictionary<Type, object> { { typeof(TemplateResolver), new TemplateResolver() } }));
            try
            {
                var wines = Add(_start.PageLink, "Wines & more");
                var red = Add(wines.PageLink, "Red");
                // Above the current page, plain text, each page links to itself, its name and address encoded.
                Assert.Equal("<a href=\"/\" title='Home'>Home</a> > <a href=\"/wines &amp; more/\" title='Wines &amp; more'>Wines &amp; more</a> > Red",
                    new Crumbs(red).Trail());
                wines.VisibleInMenu = false;
                Save(wines);
                Assert.Equal("Red", new Crumbs(red).Trail());
            }
            finally
            {
                ServiceLocator.SetLocator(previous);
            }
        }
    }
}
