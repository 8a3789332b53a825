using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.Hosting;
using System.Web.UI.WebControls;
using Commerce.Tests.Part010;
using EPiServer;
using EPiServer.Business.Commerce.Providers;
using EPiServer.Business.Commerce.UI.Controllers;
using EPiServer.Business.Commerce.UI.Edit.CatalogNodeBrowser;
using EPiServer.Business.Commerce.UI.Edit.CatalogNodeBrowser.SpecializedProperties;
using EPiServer.Business.Commerce.UI.Edit.ProductPicker;
using EPiServer.Business.Commerce.UI.Edit.ProductPicker.DynamicContent;
using EPiServer.Business.Commerce.UI.Edit.ProductPicker.ProductLink;
using EPiServer.Core;
using EPiServer.DataAccess;
using EPiServer.Security;
using EPiServer.Web.PropertyControls;
using Xunit;
using static Commerce.Tests.Part007.CatalogJobTests;

namespace Commerce.Tests.Part002
{
    /// <summary>
    /// Part 002's edit screens from the first code past the catalog's licence check: the catalog system that the start-up
    /// builds for a program that is no web application, over a small catalog, listed by the node browser (from the catalog
    /// and from the catalog page provider) and shown by its property, the product picker's settings, the product link dialog and the product
    /// criterion's editor, each through its own page, control or controller on a request of the edit UI.
    /// </summary>
    [Collection("ServiceLocator")]
    public class CatalogScreenTests : IDisposable
    {
        private readonly CommerceDatabaseHost _host = SmallCatalog.StartHost();
        private readonly SmallCatalog _catalog;

        public CatalogScreenTests()
        {
            _catalog = SmallCatalog.Create(_host);
            Part012.WebsiteTests.SetApplicationPaths();
            // The link dialog's request for a link to the wine's page.
            HttpContext.Current = new HttpContext(new SimpleWorkerRequest("Edit/ProductPicker/ProductLink/ProductLinkProperties.aspx",
                "language=en&url=" + Uri.EscapeDataString("/" + _catalog.VariationCode.ToLowerInvariant() + ".aspx"), new StringWriter()));
        }

        public void Dispose()
        {
            HttpContext.Current = null;
            _catalog.DeleteWarehouse(_host);
            _host.Dispose();
        }

        /// <summary>Opens the browser, expands the node of each name in turn and gives the code and tree value of the one chosen last.</summary>
        private (string Code, string Value) Browse(params string[] names)
        {
            var browser = Control<CatalogNodeBrowser>();
            Call(browser, "OnLoad", EventArgs.Empty);
            var tree = Field<TreeView>(browser, "catalogTree");
            var nodes = tree.Nodes[0].ChildNodes;
            TreeNode node = null;
            foreach (var name in names)
            {
                node = nodes.Cast<TreeNode>().Single(n => n.Text == name);
                Call(browser, "catalogTree_TreeNodePopulate", tree, new TreeNodeEventArgs(node));
                nodes = node.ChildNodes;
            }
            node.Selected = true;
            return ((string)Call(browser, "GetSelectedCode"), node.Value);
        }

        [Fact]
        public void The_node_browser_lists_the_catalog_and_its_nodes_from_the_catalog_or_the_catalog_page_provider()
        {
            Assert.Equal((_catalog.SubNodeCode, _catalog.CatalogId + ";" + _catalog.SubNodeId), Browse(_catalog.Name, "Red", "Rioja"));
            Assert.Equal(string.Empty, Browse(_catalog.Name).Code);

            // The property that the browser's button fills shows its node's name, and saves the code put in its hidden box.
            var property = new CatalogNodeBrowserProperty { Value = _catalog.TopNodeCode };
            var control = (PropertyDataControl)property.CreatePropertyControl();
            control.RenderType = RenderType.EditPanel;
            control.CreateEditControls();
            Assert.Equal("Red", Field<System.Web.UI.HtmlControls.HtmlGenericControl>(control, "_nodeCodeTextBox").Attributes["value"]);
            Field<TextBox>(control, "_hiddenTextBox").Text = _catalog.SubNodeCode;
            control.ApplyChanges();
            Assert.Equal(_catalog.SubNodeCode, property.Value);

            // With the catalog page provider mounted, the tree is read from its pages.
            var wines = DataFactory.Instance.GetDefault<PageData>(ContentReference.RootPage);
            wines.Name = "Wines";
            var entryPoint = new PageReference(DataFactory.Instance.Save(wines, SaveAction.Publish, AccessLevel.NoAccess));
            DataFactory.Instance.ProviderMap.AddProvider(new PageProviderWrapper(new CatalogPageProvider { Name = "CatalogPageProvider", EntryPoint = entryPoint }));
            try
            {
                var rioja = Browse(_catalog.Name, "Red", "Rioja");
                Assert.Equal(_catalog.SubNodeCode, rioja.Code);
                Assert.EndsWith("__CatalogPageProvider", rioja.Value);
                Assert.Equal(_catalog.TopNodeCode, Browse(_catalog.Name, "Red").Code);
            }
            finally
            {
                DataFactory.Instance.ProviderMap.RemoveProvider("CatalogPageProvider");
                DataFactory.Instance.Delete(entryPoint, true, AccessLevel.NoAccess);
            }
        }

        [Fact]
        public void The_product_picker_and_the_product_link_dialog_show_a_product_and_link_to_its_page()
        {
            // The picker's settings show the chosen product's name; an unknown code has none.
            Func<string, string> pickerName = code =>
            {
                var settings = Control<ProductPickerSettings>();
                typeof(ProductPickerSettings).GetField("productpicker", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .SetValue(settings, Control<SelectProductControl>());
                settings.DynamicContent = new ProductPickerDynamicContent { ProductCode = code };
                Call(settings, "Page_Load", settings, EventArgs.Empty);
                return Field<SelectProductControl>(settings, "productpicker").DisplayControl.Text;
            };
            Assert.Equal(_catalog.VariationCode, pickerName(_catalog.VariationCode));
            Assert.Equal(string.Empty, pickerName("No-" + _catalog.Suffix));

            // The link dialog opened on a link to the wine's page shows the wine; on OK a code's link is its page's URL.
            var dialog = Control<ProductLinkProperties>();
            typeof(ProductLinkProperties).GetField("selectProductControl", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .SetValue(dialog, Control<SelectProductControl>());
            Call(dialog, "OnLoad", EventArgs.Empty);
            var product = Field<SelectProductControl>(dialog, "selectProductControl");
            Assert.Equal(new[] { _catalog.VariationCode, _catalog.VariationCode }, new[] { product.ProductCode, product.DisplayControl.Text });
            Assert.False((bool)typeof(ProductLinkProperties).GetProperty("ProductNotFound", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(dialog));
            Assert.Equal("~/" + _catalog.CrossSellCode.ToLowerInvariant() + ".aspx", Call(dialog, "GetProductUrl", _catalog.CrossSellCode, "en"));
            Assert.Equal(string.Empty, Call(dialog, "GetProductUrl", "No-" + _catalog.Suffix, "en"));
        }

        [Fact]
        public void The_product_criterion_lists_the_catalogs_nodes_with_the_chosen_one_selected()
        {
            EPiServer.CacheManager.RuntimeCacheRemove("ProductInCartOrWishListController::CatalogNodes");
            var chosen = _catalog.CatalogId + ";" + _catalog.SubNodeId;
            var view = (ViewResult)new ProductInCartOrWishListController().Edit("c1", ProductInCartOrWishListController.FromCategory, chosen, null, null, null);
            var nodes = ((List<SelectListItem>)view.ViewData["c1Category"]).Where(i => i.Text.StartsWith(_catalog.Name + "/", StringComparison.Ordinal)).ToList();
            Assert.Equal(new[] { _catalog.Name + "/Red", _catalog.Name + "/Rioja" }, nodes.Select(i => i.Text).OrderBy(t => t));
            Assert.Equal(new[] { chosen }, nodes.Where(i => i.Selected).Select(i => i.Value));
        }
    }
}
