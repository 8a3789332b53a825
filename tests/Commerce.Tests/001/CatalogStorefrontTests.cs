using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.Globalization;
using System.Linq;
using System.Net.Configuration;
using System.Web;
using Commerce.Tests.Part010;
using Commerce.Tests.Part012;
using EPiServer;
using EPiServer.Business.Commerce.DynamicEntities;
using EPiServer.Business.Commerce.Providers;
using EPiServer.Business.Commerce.Welvoria.Controllers;
using EPiServer.Business.Commerce.Welvoria.Helpers;
using EPiServer.Business.Commerce.Welvoria.Objects;
using EPiServer.Business.Commerce.Welvoria.Services;
using EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.PageTypes;
using EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable;
using EPiServer.Core;
using EPiServer.DataAccess;
using EPiServer.Security;
using EPiServer.ServiceLocation;
using EPiServer.Web;
using Mediachase.Commerce;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Commerce.InventoryService;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Website;
using Mediachase.Commerce.Website.Handlers;
using Mediachase.Commerce.Website.Helpers;
using Mediachase.Search;
using Mediachase.Search.Extensions;
using Xunit;
using CommentHandler = EPiServer.Common.Comments.CommentHandler;

namespace Commerce.Tests.Part001
{
    /// <summary>
    /// The storefront's catalog jobs from the first code past the catalog's licence check: the catalog system as the
    /// start-up builds it for a program that is no web application, on a small catalog whose prices are in the
    /// visitor's market, with the visitor's market as the site's current market (as the storefront's start registers
    /// it), through the services, controllers, route and units the pages call.
    /// </summary>
    [Collection("ServiceLocator")]
    public partial class CatalogStorefrontTests : ILanguageManager, IUriSupport
    {
        private readonly string _suffix = Guid.NewGuid().ToString("N").Substring(0, 6);

        public string Translate(string key) => key;

        public string ResolveUrlBySettings(string path) => path;

        public string AbsoluteUrlBySettings(string path) => "http://shop" + path;

        /// <summary>
        /// A visitor (a member when named) in a market of the language, the small catalog priced there, and the catalog's
        /// page provider mounted at a page beside the start page, as the storefront's web.config and content file mount it.
        /// </summary>
        private sealed class Shop : IDisposable
        {
            private readonly IServiceLocator _hostLocator;
            public readonly CommerceDatabaseHost Host = SmallCatalog.StartHost();
            public readonly StorefrontVisitor Visitor;
            public readonly SmallCatalog Catalog;
            public readonly PageReference Wines;

            public Shop(string memberName, string language = "en")
            {
                Visitor = new StorefrontVisitor(Host, memberName, language: language);
                Catalog = SmallCatalog.Create(Host, Visitor.Market.MarketId.Value);
                Catalog.ListWarehouseFirst(Host);
                _hostLocator = ServiceLocator.Current;
                ServiceLocator.SetLocator(new OverridingLocator(_hostLocator, new Dictionary<Type, object> { { typeof(ICurrentMarket), new MarketStorage() } }));
                var wines = DataFactory.Instance.GetDefault<StandardPage>(ContentReference.RootPage);
                wines.Name = "Wines";
                Wines = new PageReference(DataFactory.Instance.Save(wines, SaveAction.Publish, AccessLevel.NoAccess));
                DataFactory.Instance.ProviderMap.AddProvider(new PageProviderWrapper(new CatalogPageProvider { Name = "CatalogPageProvider", EntryPoint = Wines }));
            }

            public CartHelper Cart(string name) => new CartHelper(name, Visitor.UserId, Visitor.Market);

            /// <summary>The page of the catalog entry that the catalog's page provider serves.</summary>
            public PageData Page(int entryId) => DataFactory.Instance.GetPage(new PageReference(
                MappedPPDB.Instance.LoadMapping("CatalogPageProvider", "CatalogEntry", entryId).Id, "CatalogPageProvider"));

            public void Dispose()
            {
                DataFactory.Instance.ProviderMap.RemoveProvider("CatalogPageProvider");
                DataFactory.Instance.Delete(Wines, true, AccessLevel.NoAccess);
                ServiceLocator.SetLocator(_hostLocator);
                Catalog.DeleteWarehouse(Host);
                Visitor.Dispose();
                Host.Dispose();
            }
        }

        private static string[] Lines(CartHelper cart) =>
            cart.LineItems.Select(l => l.Code.Substring(0, l.Code.IndexOf('-')) + ":" + l.Quantity.ToString("0", CultureInfo.InvariantCulture)).OrderBy(l => l).ToArray();

        /// <summary>A request for an application-relative path, as routing sees it.</summary>
        private sealed class PathRequest : HttpContextBase
        {
            private readonly PathOnly _request;
            public PathRequest(string path, string entryCode) { _request = new PathOnly(path, entryCode); }
            public override HttpRequestBase Request => _request;

            private sealed class PathOnly : HttpRequestBase
            {
                private readonly string _path;
                private readonly NameValueCollection _query = new NameValueCollection();
                public PathOnly(string path, string entryCode) { _path = path; _query["ec"] = entryCode; }
                public override string AppRelativeCurrentExecutionFilePath => "~/" + _path;
                public override string PathInfo => string.Empty;
                public override NameValueCollection QueryString => _query;
            }
        }

        [Fact]
        public void AnEntrysPageIsFoundByItsSeoUrlAndShowsItsTemplatePricesPromotionsAndCrossSells()
        {
            using (var shop = new Shop(null))
            {
                var c = shop.Catalog;
                int campaignId = new Random().Next(1, int.MaxValue);
                PromotionTests.Execute("insert into Campaign (CampaignId, Name) values (@Campaign, 'Autumn'); insert into CampaignMarket (CampaignId, MarketId) values (@Campaign, @Market)",
                    new Dictionary<string, object> { { "@Campaign", campaignId }, { "@Market", shop.Visitor.Market.MarketId.Value } });
                PromotionTests.Promotion(campaignId, "Fifth off " + c.Suffix, 1, 20m, c.VariationCode);
                PromotionTests.Execute("INSERT INTO main_Templates (ApplicationId, Name, Path, TemplateType) VALUES (@Application, 'WineDetail', '~/Templates/Welvoria/Units/Placeable/BuyModule.ascx', 'entry')",
                    new Dictionary<string, object> { { "@Application", Mediachase.Commerce.Core.AppContext.Current.ApplicationId } });

                var route = new CatalogEntryRoute("{*path}", "~/Templates/Welvoria/Pages/WineDetail.aspx");
                var data = route.GetRouteData(new PathRequest(c.VariationCode.ToLowerInvariant() + ".aspx", null));
                Assert.Equal(c.VariationCode, data.DataTokens["ec"]);
                var entryDto = (CatalogEntryDto)data.DataTokens["EntryDto"];
                // An unknown URL is no entry's, unless the query string names the entry's code.
                Assert.Null(route.GetRouteData(new PathRequest("no-such-wine.aspx", null)));
                Assert.Equal(c.CrossSellCode, route.GetRouteData(new PathRequest("no-such-wine.aspx", c.CrossSellCode)).DataTokens["ec"]);

                // The wine page loads the entry's display template, which reads its entry from the catalog.
                var templatePath = new DetailPageRenderController(Mediachase.Data.Provider.DataService.LoadDataSet, Part015.DatabaseHost.ConnectionString,
                    Mediachase.Commerce.Core.AppContext.Current.ApplicationId).GetTemplatePath(entryDto.CatalogEntry[0].TemplateName);
                Assert.Equal("~/Templates/Welvoria/Units/Placeable/BuyModule.ascx", templatePath);
                var template = new BuyModule();
                DetailPageRenderController.LoadContextToControl(template, c.VariationCode);
                Assert.Equal(c.TopNodeCode, template.Entry.Nodes.CatalogNode.Single().ID);

                var buy = new BuyModuleService().GetBuyModuleInformation(c.VariationCode, "en");
                Assert.True(buy.IsSuccess);
                Assert.Equal(new[] { "$12.50", "$10.00", "20%", "$2.50" }, new[] { buy.MainPrice, buy.DiscountPrice, buy.DiscountPercent, buy.DiscountAmount });
                Assert.Equal(new[] { "Fifth off " + c.Suffix }, buy.Promotions);
                Assert.Equal(Enumerable.Range(1, 12), buy.Quantities);
                Assert.False(new BuyModuleService().GetBuyModuleInformation("No-" + c.Suffix, "en").IsSuccess);

                // The cross-sells of the product, rated on their pages of the catalog page provider (not yet rated).
                var crossSells = new YouMayAlsoLikeController(CatalogContext.Current.GetCatalogEntry, new DefaultStoreHelper(), this, new RatingHelper(), path => path).GetAssociatedProducts(c.ProductCode, 3);
                var crossSell = (YouMayAlsoLikeItem)crossSells.Items.Single();
                Assert.Equal(c.CrossSellCode, crossSell.ProductCode);
                Assert.Equal("~/" + c.CrossSellCode.ToLowerInvariant() + ".aspx", crossSell.EntryLink);
                Assert.Equal("00", crossSell.RoundedRating);
                Assert.Empty(new YouMayAlsoLikeController(CatalogContext.Current.GetCatalogEntry, new DefaultStoreHelper(), this, new RatingHelper(), path => path).GetAssociatedProducts(c.VariationCode, 3).Items);
            }
        }

        [Fact]
        public void TwoWinesGoIntoTheBasketOneMovesToTheWishListAndTheTotalsFollow()
        {
            using (var shop = new Shop("ann" + _suffix))
            {
                var c = shop.Catalog;
                var service = new CartService();
                HttpContext.Current.Request.Cookies.Add(new HttpCookie("AntiForgery", AntiForgeryHelper.Instance.GenerateTokenKey()));
                Func<Func<ResultMessage>, ResultMessage> call = run =>
                {
                    var result = run();
                    HttpContext.Current.Request.Cookies.Set(new HttpCookie("AntiForgery", result.TokenKey));
                    return result;
                };

                Assert.True(call(() => service.AddToCart(c.VariationCode, 2)).IsSuccess);
                Assert.True(call(() => service.AddToCart(c.CrossSellCode, 1)).IsSuccess);
                // Above the entry's maximum (12, two in the basket) and an unknown code leave the basket as it is.
                Assert.True(call(() => service.AddToCart(c.VariationCode, 11)).IsSuccess);
                Assert.True(call(() => service.AddToCart("No-" + c.Suffix, 1)).IsSuccess);
                var basket = shop.Cart(Cart.DefaultName);
                Assert.Equal(new[] { "Garnacha:1", "Tempranillo:2" }, Lines(basket));
                Assert.Equal(new[] { 12.5m, 9m }, basket.LineItems.OrderByDescending(l => l.Quantity).Select(l => l.ListPrice));
                Assert.Equal(2, basket.OrderForm.Shipments[0].LineItems.Count);

                var mini = new MiniCartService().ObtainMiniCartContent();
                Assert.Equal(3m, mini.ItemCount);
                Assert.Equal("$34.00", mini.FormattedSubtotal);

                // The basket's line of the wine goes to the wish list with its quantity; the product (priced through its
                // variation, none of its own) joins it.
                Assert.True(call(() => service.AddToWishList(c.CrossSellCode, 1)).IsSuccess);
                Assert.True(call(() => service.AddToWishList(c.ProductCode, 1)).IsSuccess);
                Assert.Equal(new[] { "Tempranillo:2" }, Lines(shop.Cart(Cart.DefaultName)));
                var wishList = shop.Cart(CartHelper.WishListName);
                Assert.Equal(new[] { "Garnacha:1", "Tempranillo:1" }, Lines(wishList));
                Assert.Equal("$25.00", new MiniCartService().ObtainMiniCartContent().FormattedSubtotal);
                var items = new WishListService().GetWishListProducts("en").Items;
                Assert.Equal(new[] { c.CrossSellCode + " $9.00 00", c.ProductCode + "  00" }, items.Select(i => i.Code + " " + i.ListPrice + " " + i.Rating).OrderBy(i => i));
                Assert.True(new WishListService().RemoveProduct(wishList.LineItems.Single(l => l.Code == c.CrossSellCode).LineItemId, "en").IsSuccess);
                Assert.Equal(new[] { "Tempranillo:1" }, Lines(shop.Cart(CartHelper.WishListName)));
            }
        }

        [Fact]
        public void TheCompareListTakesTwoWinesAndLetsOneGo()
        {
            using (var shop = new Shop(null))
            {
                var c = shop.Catalog;
                var service = new CompareProductService();

                Assert.True(service.AddToCompareList(c.VariationCode).IsSuccess);
                Assert.True(service.AddToCompareList(c.CrossSellCode).IsSuccess);
                Assert.True(service.IsInCompareList(c.VariationCode).IsSuccess);
                Assert.Equal(new[] { c.VariationId, c.CrossSellId }, CommonHelper.GetCompareProductsIds("CatalogEntryEx").OrderBy(id => id));
                Assert.True(service.RemoveFromCompareList(c.VariationCode).IsSuccess);
                Assert.False(service.IsInCompareList(c.VariationCode).IsSuccess);
                Assert.True(service.IsInCompareList(c.CrossSellCode).IsSuccess);
                Assert.False(service.AddToCompareList("No-" + c.Suffix).IsSuccess);
            }
        }

        /// <summary>An entry of the catalog as the catalog indexer writes it into the index, under its nodes' outlines.</summary>
        private static SearchDocument Indexed(SmallCatalog c, int id, string code, params string[] nodeCodes)
        {
            var document = new SearchDocument();
            document.Add(new SearchField("id", id.ToString(CultureInfo.InvariantCulture)));
            document.Add(new SearchField(BaseCatalogIndexBuilder.FieldConstants.Id, id));
            document.Add(new SearchField("code", code));
            document.Add(new SearchField("name", code.Replace('-', ' ')));
            document.Add(new SearchField(BaseCatalogIndexBuilder.FieldConstants.Language, "en"));
            document.Add(new SearchField(BaseCatalogIndexBuilder.FieldConstants.Catalog, c.Name));
            document.Add(new SearchField(BaseCatalogIndexBuilder.FieldConstants.Outline, nodeCodes.Select((n, i) => (object)(c.Name + "/" + string.Join("/", nodeCodes.Take(i + 1)))).ToArray()));
            document.Add(new SearchField(BaseCatalogIndexBuilder.FieldConstants.IsActive, true));
            document.Add(new SearchField(BaseCatalogIndexBuilder.FieldConstants.StartDate, new DateTime(2020, 1, 1)));
            document.Add(new SearchField(BaseCatalogIndexBuilder.FieldConstants.EndDate, new DateTime(2070, 1, 1)));
            return document;
        }

        [Fact]
        public void WinesAreSearchedInANodeAndByKeywordAndSearchAllTakesThemWithReviewsAndPages()
        {
            using (var shop = new Shop(null))
            {
                var c = shop.Catalog;
                var options = new SearchOptions { DefaultSearchProvider = "SolrSearchProvider" };
                options.SearchProviders["SolrSearchProvider"] = new Dictionary<string, string>
                {
                    { "type", "Mediachase.Search.Providers.Solr35.SolrSearchProvider, Mediachase.Search.Providers.Solr35" },
                    { "url", Part018.SolrSearchTests.SolrUrl },
                    { "queryBuilderType", "Mediachase.Search.Providers.Solr35.SolrSearchQueryBuilder, Mediachase.Search.Providers.Solr35" },
                    { "shareCores", "false" }
                };
                ServiceLocator.SetLocator(new OverridingLocator(ServiceLocator.Current, new Dictionary<Type, object> { { typeof(SearchOptions), options } }));
                var index = new SearchManager(Mediachase.Commerce.Core.AppContext.Current.ApplicationName);
                index.RemoveAll(Part018.SolrSearchTests.Scope);
                index.Index(Part018.SolrSearchTests.Scope, Indexed(c, c.VariationId, c.VariationCode, c.TopNodeCode));
                index.Index(Part018.SolrSearchTests.Scope, Indexed(c, c.CrossSellId, c.CrossSellCode, c.TopNodeCode, c.SubNodeCode));
                index.Index(Part018.SolrSearchTests.Scope, Indexed(c, c.ProductId, c.ProductCode, c.TopNodeCode));
                index.Commit();
                // The ratings and review counts are read on the entries' pages of the catalog page provider.
                Func<SearchProductService> products = () => new SearchProductService(new SearchProductController(), CatalogContext.Current, this, this, new DefaultStoreHelper(),
                    new CompareProductService().IsInCompareList, new EPiServer.Business.Commerce.Welvoria.Helpers.PromotionHelper(), shop.Cart(Cart.DefaultName),
                    new RatingHelper(), new ProductHelper());

                // The product list's calls, with the parameter names its script sends.
                var byKeyword = products().SearchProductsByKeyword(startingRecord: 0, recordsToRetrieve: 10, languageCode: "en", keyword: "Tempranillo");
                Assert.Equal(new[] { c.ProductCode + "  00 0", c.VariationCode + " $12.50 00 0" }.OrderBy(p => p), byKeyword.Items.Select(p => p.Code + " " + p.ListPrice + " " + p.Rating + " " + p.NumberOfReview).OrderBy(p => p));

                var all = new SearchAllController(new SearchProductController(), new SearchReviewController(), new SearchPagesController(keyword => new EPiServer.Core.PageDataCollection(), page => "/"), products())
                    .Search(0, 10, "en", "Tempranillo");
                Assert.True(all.IsSuccess);
                Assert.Equal(new[] { c.ProductCode, c.VariationCode }.OrderBy(code => code), all.SearchAllItems.Select(i => i.Product.Code).OrderBy(code => code));
                Assert.Equal(2, all.TotalCount);

                // The node search puts its node into the request's query string, where the search helper reads it.
                var inNode = products().SearchProducts(catalogNodeCode: c.TopNodeCode, startingRecord: 0, recordsToRetrieve: 10, languageCode: "en", mappedFilters: "");
                Assert.Equal(new[] { c.CrossSellCode + " $9.00", c.ProductCode + " ", c.VariationCode + " $12.50" }.OrderBy(p => p), inNode.Items.Select(p => p.Code + " " + p.ListPrice).OrderBy(p => p));
                Assert.Equal("/Welvoria/Service/NumberOfProducts", inNode.CatalogNodeMessage);
                // The pager's pages of one wine each: each answer counts the node's three wines.
                var pages = new[] { 0, 1, 2 }.Select(start => products().SearchProducts(c.TopNodeCode, start, 1, "en", "")).ToArray();
                Assert.Equal(new[] { 3, 3, 3 }, pages.Select(p => p.ProductCount));
                Assert.Equal(new[] { c.CrossSellCode, c.ProductCode, c.VariationCode }.OrderBy(code => code), pages.SelectMany(p => p.Items).Select(p => p.Code).OrderBy(code => code));
                Assert.Equal(0, products().SearchProducts("No-" + c.Suffix, 0, 10, "en", null).ProductCount);
            }
        }

        [Fact]
        public void AMemberPostsAReviewOfAWineWhichItsRecentReviewsThenShow()
        {
            using (var shop = new Shop("rita" + _suffix))
            {
                var c = shop.Catalog;
                Part007.CustomerMembershipTests.UseCustomerProviders();
                System.Web.Security.Membership.CreateUser("rita" + _suffix, "secret1", "rita" + _suffix + "@example.com");
                // The wine's page of the catalog page provider, which the wine's page posts its reviews under.
                var pageId = shop.Page(c.VariationId).PageGuid;
                var service = new RecentReviewsService();
                HttpContext.Current.Request.Cookies.Add(new HttpCookie("AntiForgery", AntiForgeryHelper.Instance.GenerateTokenKey()));

                // The reviews tab's calls, with the parameter names its script sends.
                var posted = service.PostComment(entityId: c.VariationId.ToString(CultureInfo.InvariantCulture), pageId: pageId, header: "Dark cherry", body: "Round and long.");
                Assert.True(posted.IsSuccess);
                HttpContext.Current.Request.Cookies.Set(new HttpCookie("AntiForgery", posted.TokenKey));
                Assert.Equal(ServiceLocator.Current.GetInstance<EPiServer.Framework.Localization.LocalizationService>().GetString("/Welvoria/RecentReviews/Error/ProductNotFound"),
                    service.PostComment("999999", pageId, "Dark cherry", "Round and long.").Message);

                var review = CommentHandler.Instance.GetQueryResult(new EPiServer.Common.Comments.CommentQuery { Created = new EPiServer.Common.Queries.DateTimeCriterion() })
                    .Single(r => r.CommentedEntity.GetEntity() == ProductEntityHandler.Instance.GetEntity(pageId, c.VariationId));
                Assert.Equal(EPiServer.Common.EntityStatus.Pending, review.Status);

                var recent = service.GetRecentReviews(productCode: c.VariationCode, viewAllMode: true);
                Assert.Equal(new[] { "Dark cherry" }, recent.Items.Select(r => r.Header));
                Assert.False(recent.Items.Single().IsReportFunctionAllowed);
                Assert.False(new RecentReviewsController().GetRecentReviews("No-" + c.Suffix, true).IsSuccess);
                // Once approved, the review counts for the wine (a pending one does not).
                Assert.Equal(0, new ProductHelper().GetNumberOfReview(c.VariationCode));
                ((EPiServer.Common.Comments.Comment)review).Status = EPiServer.Common.EntityStatus.Approved;
                Assert.Equal(1, new ProductHelper().GetNumberOfReview(c.VariationCode));

                // My page's reviews tab and the company page's latest reviews (for a member of an organization) list it
                // with its wine's page, called with the parameter names that their scripts send.
                JoinNewOrganization("Vineyard" + _suffix);
                var mine = service.GetMyProfileReviews(viewAllMode: false, languageCode: "en").Items.Single();
                Assert.Equal("Dark cherry " + shop.Page(c.VariationId).LinkURL.TrimStart('~'), mine.Header + " " + mine.ProductPageLink);
                Assert.Equal(mine.Id, service.GetCompanyLatestReviews(isViewAllMode: false, languageCode: "en").Items.Single().Id);

                // Another member may report it, behind the session's token.
                using (new StorefrontVisitor(shop.Host, "sam" + _suffix))
                {
                    System.Web.Security.Membership.CreateUser("sam" + _suffix, "secret1", "sam" + _suffix + "@example.com");
                    var seen = service.GetRecentReviews(productCode: c.VariationCode, viewAllMode: true).Items.Single();
                    Assert.True(seen.IsReportFunctionAllowed);
                    HttpContext.Current.Request.Cookies.Add(new HttpCookie("AntiForgery", AntiForgeryHelper.Instance.GenerateTokenKey()));
                    Assert.True(service.ReportReview(reviewId: seen.Id, reportDescription: "Not about this wine").IsSuccess);
                    Assert.True(EPiServer.Common.Reporting.ReportHandler.Instance.IsReported(review));
                    CommentHandler.Instance.RemoveComment(review);
                }
            }
        }

        [Fact]
        public void AWinesPageOfTheCatalogPageProviderHasItsNodesInItsBreadcrumbs()
        {
            using (var shop = new Shop(null))
            {
                var c = shop.Catalog;
                ServiceLocator.SetLocator(new OverridingLocator(ServiceLocator.Current, new Dictionary<Type, object> { { typeof(TemplateResolver), new TemplateResolver() } }));
                var page = shop.Page(c.CrossSellId);
                Assert.Equal(CatalogContext.Current.GetCatalogEntryDto(c.CrossSellId).CatalogEntry[0].ContentGuid, page.PageGuid);
                // The trail leaves out the provider's entry point and the catalogs' pages below it.
                Func<string, string, string> link = (code, name) => "<a href=\"~/" + code.ToLowerInvariant() + ".aspx\" title='" + name + "'>" + name + "</a> > ";
                Assert.Equal(link(c.TopNodeCode, "Red") + link(c.SubNodeCode, "Rioja") + c.CrossSellCode, new MenuTests.Crumbs(page).Trail());
            }
        }

        /// <summary>A template of the controls that <paramref name="controls"/> makes, as a unit's markup gives a list.</summary>
        private sealed class Template : System.Web.UI.ITemplate
        {
            private readonly Func<System.Web.UI.Control[]> _controls;
            public Template(Func<System.Web.UI.Control[]> controls) { _controls = controls; }
            public void InstantiateIn(System.Web.UI.Control container) { foreach (var control in _controls()) container.Controls.Add(control); }
        }

        /// <summary>
        /// A checkout page's payment step (the checkout's or the company checkout's) beside its confirmation step, with
        /// the place-order unit of its markup loaded: the payment option list of the site language's methods, where the
        /// method's option control stands under its keyword (as the list loads it from the method's folder).
        /// </summary>
        private static (TStep, CheckoutPlaceOrder, CheckoutConfirmationStep) CheckoutSteps<TStep>(Mediachase.Commerce.Orders.Dto.PaymentMethodDto.PaymentMethodRow method)
            where TStep : System.Web.UI.Control, new()
        {
            var page = new System.Web.UI.HtmlControls.HtmlGenericControl();
            var payment = Part007.CatalogJobTests.Control<TStep>();
            var confirmation = Part007.CatalogJobTests.Control<CheckoutConfirmationStep>();
            confirmation.Visible = false;
            page.Controls.Add(payment);
            page.Controls.Add(confirmation);
            var placeOrder = Part007.CatalogJobTests.Control<CheckoutPlaceOrder>();
            payment.Controls.Add(placeOrder);
            var list = Part007.CatalogJobTests.Control<OptionalPaymentMethodList>();
            typeof(CheckoutPlaceOrder).GetField("PaymentMethodList", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(placeOrder, list);
            var options = Part007.CatalogJobTests.Field<System.Web.UI.WebControls.ListView>(list, "OptionalPaymentOptionList");
            options.DataKeyNames = new[] { "SystemKeyword" };
            options.LayoutTemplate = new Template(() => new System.Web.UI.Control[] { new System.Web.UI.WebControls.PlaceHolder { ID = "itemPlaceholder" } });
            options.ItemTemplate = new Template(() => new System.Web.UI.Control[] { new System.Web.UI.WebControls.CheckBox { ID = "PaymentOptionCheckBox" }, new System.Web.UI.WebControls.PlaceHolder { ID = "PaymentOptionHolder" } });
            Part007.CatalogJobTests.Call(placeOrder, "OnLoad", EventArgs.Empty);
            var item = options.Items.Single(i => (string)options.DataKeys[i.DataItemIndex].Value == method.SystemKeyword);
            item.FindControl("PaymentOptionHolder").Controls.Add(new EPiServer.Business.Commerce.Welvoria.CreditOnAccount.PaymentMethod { ID = method.SystemKeyword });
            return (payment, placeOrder, confirmation);
        }

        /// <summary>The place-order unit's click; with the method's option ticked when asked.</summary>
        private static string PlaceOrder(CheckoutPlaceOrder placeOrder, string tickedKeyword = null)
        {
            if (tickedKeyword != null)
            {
                var list = Part007.CatalogJobTests.Field<OptionalPaymentMethodList>(placeOrder, "PaymentMethodList");
                var optionList = Part007.CatalogJobTests.Field<System.Web.UI.WebControls.ListView>(list, "OptionalPaymentOptionList");
                ((System.Web.UI.WebControls.CheckBox)optionList.Items.Single(i => (string)optionList.DataKeys[i.DataItemIndex].Value == tickedKeyword)
                    .FindControl("PaymentOptionCheckBox")).Checked = true;
            }
            Part007.OrderCommandTests.WithApplicationConfiguration(() => Part007.CatalogJobTests.Call(placeOrder, "PlaceOrder_Click", placeOrder, EventArgs.Empty));
            return Part007.CatalogJobTests.Field<System.Web.UI.WebControls.Label>(placeOrder, "PlaceOrderMessage").Text;
        }

        /// <summary>
        /// A 10% sales tax in the USA on a new tax category, imported as the back office's tax import reads it, which both
        /// wines carry (the category found by its name, as the catalog import sets a variation's TaxCategoryName).
        /// </summary>
        private void TaxTheWines(Shop shop)
        {
            string category = "Wine" + _suffix;
            var taxCategories = new Mediachase.Commerce.Catalog.Dto.CatalogTaxDto();
            var row = taxCategories.TaxCategory.NewTaxCategoryRow();
            row.Name = category;
            taxCategories.TaxCategory.AddTaxCategoryRow(row);
            Mediachase.Commerce.Catalog.Managers.CatalogTaxManager.SaveTaxCategory(taxCategories);
            var system = shop.Host.Get<ICatalogSystem>();
            foreach (string code in new[] { shop.Catalog.VariationCode, shop.Catalog.CrossSellCode })
            {
                var entry = system.GetCatalogEntryDto(code, new Mediachase.Commerce.Catalog.Managers.CatalogEntryResponseGroup(Mediachase.Commerce.Catalog.Managers.CatalogEntryResponseGroup.ResponseGroup.Variations));
                entry.Variation.Single().TaxCategoryId = Mediachase.Commerce.Catalog.Managers.CatalogTaxManager.GetTaxCategoryByName(category).TaxCategory.Single().TaxCategoryId;
                system.SaveCatalogEntry(entry);
            }
            string file = System.IO.Path.GetTempFileName();
            System.IO.File.WriteAllLines(file, new[]
            {
                "JurisdictionName,StateProvinceCode,CountryCode,ZipPostalCodeStart,ZipPostalCodeEnd,City,District,County,GeoCode,JurisdictionCode," +
                    "JurisdictionGroupName,JurisdictionGroupCode,TaxNativeName,TaxName,SortOrder,LanguageCode,TaxCategory,Percentage,EffectiveDate,TaxType",
                "United States,null,USA,null,null,null,null,null,null,US" + _suffix + ",United States,US" + _suffix + ",Sales tax,US" + _suffix + ",1,en," + category + ",10,2026-01-01 00:00:00,SalesTax"
            });
            new Mediachase.Commerce.Orders.ImportExport.TaxImportExport().Import(file);
        }

        [Theory]
        [InlineData("mia")]
        [InlineData(null)]
        public void AMemberOrAGuestChecksOutTheBasketWithAShippingMethodOfTheMarketTheOrderTakesTheStockAndItsMailsAreSent(string member)
        {
            CheckoutMarketTests.DeleteShippingMethods("en-NZ");
            using (var shop = new Shop(member == null ? null : member + _suffix, "en-NZ"))
            {
                var c = shop.Catalog;
                TaxTheWines(shop);
                Mediachase.Commerce.Customers.CustomerContact contact = null;
                if (member != null)
                {
                    Part007.CustomerMembershipTests.UseCustomerProviders();
                    System.Web.Security.Membership.CreateUser(member + _suffix, "secret1", member + _suffix + "@example.com");
                    contact = Mediachase.Commerce.Customers.CustomerContext.Current.CurrentContact;
                }
                var cart = new CartController();
                cart.AddToCart(c.VariationCode, 2);
                cart.AddToCart(c.CrossSellCode, 1);
                Guid ground = CheckoutMarketTests.AddShippingMethod(shop.Visitor, "Ground", 5m, true);
                var invoice = CheckoutMarketTests.SaveInvoiceMethod(shop.Visitor, _suffix);
                var service = new CheckoutService();
                Func<string, string> text = ServiceLocator.Current.GetInstance<EPiServer.Framework.Localization.LocalizationService>().GetString;

                CheckoutResult options;
                if (member != null)
                {
                    // The member's saved address is the delivery and the billing address.
                    Guid home = new AddressController().AddAddress(CheckoutMarketTests.NewAddress("Home"), true, true).AddressId;
                    options = service.GetShippingOptionsByAddressId(home);
                    Assert.True(service.SubmitAddressForm(false, ground, null, home).IsSuccess);
                    Assert.Equal(text("/Welvoria/CheckOut/AddressStep/ShippingMethodNotFound"), service.SubmitAddressForm(false, Guid.NewGuid(), null, home).Message);
                }
                else
                {
                    // The guest's delivery address is used as the billing address too: copied, every field but its name.
                    options = service.GetShippingOptionsForAddress(CheckoutMarketTests.NewAddress("Home"));
                    Assert.True(service.SubmitAddressForm(true, ground, null, Guid.Empty).IsSuccess);
                    var billing = shop.Cart(Cart.DefaultName).FindAddressByName(shop.Cart(Cart.DefaultName).OrderForm.BillingAddressId);
                    Assert.Equal(new[] { "Billing Address", "Ann Lee", "Home 1 Napa", "ann@example.com" },
                        new[] { billing.Name, billing.FirstName + " " + billing.LastName, billing.Line1 + " " + billing.City, billing.Email });
                }
                Assert.Equal(new[] { "Ground delivery $5.00 True" }, options.DeliveryOptions.Select(o => o.Name + " " + o.Cost + " " + o.IsSelected));

                // The shipment's cost is the rate of its method, which the cart-prepare workflow's totals take.
                var cost = service.GetPaymentCost().PaymentCost;
                Assert.Equal(new[] { "$34.00", "$5.00", "$39.00" }, new[] { cost.SubtotalCostString, cost.ShippingCostString, cost.TotalCostString });
                var step = service.GetPaymentStepInformation("en-NZ").Result;
                // The payment step and the order add the 10% tax on the wines delivered in the USA.
                Assert.Equal(new[] { "Ground delivery", "$34.00", "$5.00", "$3.40" }, new[] { step.Items.Single().ShippingMethodName, step.Items.Single().SubtotalCost, step.Items.Single().ShippingCost, step.Items.Single().ShipmentTax });
                Assert.Equal("$42.40", step.TotalToPay);
                Assert.Equal(2, step.Items.Single().LineItems.Count());

                // The confirmation goes to the billing address, the notification to the store, through the SMTP server of
                // the mail settings (the site's configuration, which the template provider is loaded from too).
                Part007.OrderCommandTests.UseGlobalResources();
                int port = Part007.OrderCommandTests.WithApplicationConfiguration(() => ((SmtpSection)ConfigurationManager.GetSection("system.net/mailSettings/smtp")).Network.Port);
                const string billingEmail = "ann@example.com";
                // The checkout page's payment step with the payment options of the site language's methods: with none
                // chosen the order is refused with the controller's message; with the invoice option chosen it is placed,
                // and only the confirmation step is shown, with the order's number and e-mail address.
                var (payment, placeOrder, confirmation) = CheckoutSteps<CheckoutPaymentStep>(invoice);
                using (var smtp = netDumbster.smtp.SimpleSmtpServer.Start(port))
                {
                    Assert.Equal("Failed to process payment.", PlaceOrder(placeOrder));
                    Assert.False(confirmation.Visible);
                    string message = PlaceOrder(placeOrder, invoice.SystemKeyword);
                    Assert.True(confirmation.Visible && !payment.Visible, message);
                    Assert.Equal(billingEmail, confirmation.EmailAddress);
                    var mails = smtp.ReceivedEmail.ToDictionary(m => m.ToAddresses.Single().Address);
                    Assert.Equal(new[] { "ann@example.com", "store@example.com" }, mails.Keys.OrderBy(a => a));
                    Assert.Equal(string.Format(text("/Welvoria/Checkout/ConfirmationStep/Email/OrderConfirm"), "Ann Lee", "Welvoria"), mails["ann@example.com"].Headers["Subject"]);
                    Assert.Equal(string.Format(text("/Welvoria/Checkout/ConfirmationStep/Email/OrderNotification"), confirmation.OrderNumber, "Welvoria"), mails["store@example.com"].Headers["Subject"]);
                    foreach (var body in mails.Values.Select(m => m.MessageParts.Single().BodyData))
                    {
                        Assert.Contains(confirmation.OrderNumber, body);
                        Assert.Contains("<td>" + c.VariationCode + " ", body);
                        Assert.Contains("<td>" + c.CrossSellCode + " ", body);
                    }
                }
                // A member's order is the member's contact's, whose last order date it sets (through the business
                // foundation's own connection, inside the order's transaction); a guest's is the anonymous id's.
                var order = OrderContext.Current.GetPurchaseOrders(member == null ? shop.Visitor.UserId : (Guid)contact.PrimaryKeyId.Value).Single();
                Assert.True(member == null || Mediachase.Commerce.Customers.CustomerContext.Current.GetContactById((Guid)contact.PrimaryKeyId.Value).LastOrder != null);
                Assert.Equal(confirmation.OrderNumber, order.TrackingNumber);
                Assert.StartsWith("PO", order.TrackingNumber);
                Assert.Equal(new[] { 5m, 3.4m, 42.4m, 42.4m }, new[] { order.ShippingTotal, order.TaxTotal, order.Total, order.OrderForms[0].Payments[0].Amount });
                Assert.Equal(new[] { c.CrossSellCode + ":1", c.VariationCode + ":2" },
                    order.OrderForms[0].LineItems.Cast<LineItem>().Select(l => l.Code + ":" + l.Quantity.ToString("0", CultureInfo.InvariantCulture)).OrderBy(l => l));
                Assert.Equal(c.WarehouseCode, order.OrderForms[0].Shipments[0].WarehouseCode);
                Assert.True(shop.Cart(Cart.DefaultName).IsEmpty);
                var stock = shop.Host.Get<IInventoryService>().QueryByEntry(new[] { c.VariationCode, c.CrossSellCode });
                Assert.Equal(new[] { "22/2", "5/1" }, new[] { c.VariationCode, c.CrossSellCode }.Select(code => stock.Single(r => r.CatalogEntryCode == code)).Select(r => r.PurchaseAvailableQuantity.ToString("0") + "/" + r.PurchaseRequestedQuantity.ToString("0")));
            }
        }

        /// <summary>
        /// The company checkout's start: a member of an organization (a company account, whom the basket and the
        /// checkout's welcome step send to the company checkout) with two bottles and one of another entry in the basket,
        /// the Ground method, the invoice method, the addresses Home and Office (in the country given) and the tax.
        /// </summary>
        private (Mediachase.Commerce.Customers.CustomerContact, Mediachase.Commerce.Orders.Dto.PaymentMethodDto.PaymentMethodRow, Guid, Guid, Guid) CompanyBasket(Shop shop, string member, string officeCountry = "USA")
        {
            Part007.CustomerMembershipTests.UseCustomerProviders();
            System.Web.Security.Membership.CreateUser(member, "secret1", member + "@example.com");
            var contact = JoinNewOrganization("Cellar" + _suffix);
            Assert.True(ProfileHelper.IsCompanyAccount);
            TaxTheWines(shop);
            var cart = new CartController();
            cart.AddToCart(shop.Catalog.VariationCode, 2);
            cart.AddToCart(shop.Catalog.CrossSellCode, 1);
            Guid ground = CheckoutMarketTests.AddShippingMethod(shop.Visitor, "Ground", 5m, true);
            var invoice = CheckoutMarketTests.SaveInvoiceMethod(shop.Visitor, _suffix);
            var addresses = new AddressController();
            Guid home = addresses.AddAddress(CheckoutMarketTests.NewAddress("Home"), true, true).AddressId;
            var officeAddress = CheckoutMarketTests.NewAddress("Office");
            officeAddress.CountryCode = officeCountry;
            Guid office = addresses.AddAddress(officeAddress, false, false).AddressId;
            Assert.True(new CheckoutService().GetShippingOptionsByAddressId(home).IsSuccess);
            return (contact, invoice, ground, home, office);
        }

        /// <summary>Makes the current member a member of a new organization of the name, and answers the member's contact.</summary>
        private static Mediachase.Commerce.Customers.CustomerContact JoinNewOrganization(string name)
        {
            var organization = Mediachase.Commerce.Customers.Organization.CreateInstance();
            organization.Name = name;
            organization = organization.SaveChanges();
            var contact = Mediachase.Commerce.Customers.CustomerContext.Current.CurrentContact;
            contact.OwnerId = organization.PrimaryKeyId;
            contact.SaveChanges();
            return contact;
        }

        /// <summary>The company payment step's place-order click with the invoice option ticked, mailing to a catcher (the mails' bodies added to <paramref name="mails"/>).</summary>
        private static (CompanyPaymentStep, CheckoutPlaceOrder, CheckoutConfirmationStep) PlaceCompanyOrder(Mediachase.Commerce.Orders.Dto.PaymentMethodDto.PaymentMethodRow invoice, bool refusedFirst, List<string> mails = null)
        {
            Part007.OrderCommandTests.UseGlobalResources();
            int port = Part007.OrderCommandTests.WithApplicationConfiguration(() => ((SmtpSection)ConfigurationManager.GetSection("system.net/mailSettings/smtp")).Network.Port);
            var (payment, placeOrder, confirmation) = CheckoutSteps<CompanyPaymentStep>(invoice);
            using (var smtp = netDumbster.smtp.SimpleSmtpServer.Start(port))
            {
                if (refusedFirst)
                {
                    Assert.Equal("Failed to process payment.", PlaceOrder(placeOrder));
                    Assert.False(confirmation.Visible);
                }
                string message = PlaceOrder(placeOrder, invoice.SystemKeyword);
                Assert.True(confirmation.Visible && !payment.Visible, message);
                mails?.AddRange(smtp.ReceivedEmail.Select(m => m.MessageParts.Single().BodyData));
            }
            return (payment, placeOrder, confirmation);
        }

        [Fact]
        public void AMemberOfAnOrganizationPlacesTheOrderOfTwoEntriesThroughTheCompanyCheckout()
        {
            CheckoutMarketTests.DeleteShippingMethods("en-AU");
            using (var shop = new Shop("olga" + _suffix, "en-AU"))
            {
                var (contact, invoice, ground, home, office) = CompanyBasket(shop, "olga" + _suffix);

                // The company address step: the basket delivered home by the method chosen, billed to the office; the
                // payment step lists the shipment as jquery.paymentstep.js asks for it.
                var service = new CheckoutService();
                Assert.True(service.SubmitCompanyAddressForm(false, ground, new DeliveryInfo[0], false, null, office).IsSuccess);
                var step = service.GetPaymentStepInformation("en-AU").Result;
                Assert.Equal("Home 1 Ground delivery $34.00 $5.00 $3.40", step.Items.Select(i => i.ShippingAddressContent + " " + i.ShippingMethodName + " " + i.SubtotalCost + " " + i.ShippingCost + " " + i.ShipmentTax).Single());
                Assert.Equal("$42.40", step.TotalToPay);
                // The basket of one shipment keeps the step's totals unsaved; the order API works them out on it.
                var basket = ServiceLocator.Current.GetInstance<EPiServer.Commerce.Order.IOrderGroupCalculator>().GetOrderGroupTotals(shop.Cart(Cart.DefaultName).Cart);
                Assert.Equal(new[] { 34m, 5m, 3.4m, 42.4m }, new[] { basket.SubTotal, basket.ShippingTotal, basket.TaxTotal, basket.Total }.Select(m => m.Amount));

                // The company payment step places the order as the checkout's does: refused with no option ticked, then
                // placed with the invoice option, after which only the confirmation step is shown.
                var (_, _, confirmation) = PlaceCompanyOrder(invoice, true);
                Assert.Equal("ann@example.com", confirmation.EmailAddress);
                var order = OrderContext.Current.GetPurchaseOrders((Guid)contact.PrimaryKeyId.Value).Single();
                Assert.Equal(confirmation.OrderNumber, order.TrackingNumber);
                Assert.Equal(new[] { 34m, 5m, 3.4m, 42.4m, 42.4m }, new[] { order.SubTotal, order.ShippingTotal, order.TaxTotal, order.Total, order.OrderForms[0].Payments.Cast<Payment>().Single().Amount });
                Assert.Equal(new[] { "Office 1", "Home 1" }, new[] { order.OrderForms[0].BillingAddressId, order.OrderForms[0].Shipments[0].ShippingAddressId }
                    .Select(name => order.OrderAddresses.Cast<OrderAddress>().Single(a => a.Name == name).Line1));
                Assert.True(shop.Cart(Cart.DefaultName).IsEmpty);
            }
        }

        /// <summary>
        /// Delivery to several addresses: one of the two bottles goes home by Ground, the other with the second entry to
        /// the office by Express. The basket's line of two bottles is shared by both shipments, each counting the bottle
        /// it ships, in its price and its tax at the shipment's address (none in a country with no tax); the placed order
        /// ships each part on a line of its own, in two shipments that its totals count.
        /// </summary>
        [Theory]
        [InlineData("USA", "$2.15", 3.4)]
        [InlineData("CAN", "$0.00", 1.25)]
        public void AMemberOfAnOrganizationPlacesTheOrderOfTwoEntriesDeliveredToTwoAddresses(string officeCountry, string officeTax, decimal tax)
        {
            CheckoutMarketTests.DeleteShippingMethods("en-AU");
            using (var shop = new Shop("oleg" + _suffix, "en-AU"))
            {
                var (contact, invoice, ground, home, office) = CompanyBasket(shop, "oleg" + _suffix, officeCountry);
                Guid express = CheckoutMarketTests.AddShippingMethod(shop.Visitor, "Express", 15m, false);
                var deliveries = new[]
                {
                    new DeliveryInfo { ProductId = shop.Catalog.VariationCode, Quantity = 1, AddressId = home, ShippingMethodId = ground },
                    new DeliveryInfo { ProductId = shop.Catalog.VariationCode, Quantity = 1, AddressId = office, ShippingMethodId = express },
                    new DeliveryInfo { ProductId = shop.Catalog.CrossSellCode, Quantity = 1, AddressId = office, ShippingMethodId = express },
                };
                var service = new CheckoutService();
                var submitted = service.SubmitCompanyAddressForm(true, Guid.Empty, deliveries, false, null, office);
                Assert.True(submitted.IsSuccess, submitted.Message);
                var step = service.GetPaymentStepInformation("en-AU").Result;
                Assert.Equal(new[] { "Home 1 Ground delivery $12.50 $5.00 $1.25", "Office 1 Express delivery $21.50 $15.00 " + officeTax },
                    step.Items.Select(i => i.ShippingAddressContent + " " + i.ShippingMethodName + " " + i.SubtotalCost + " " + i.ShippingCost + " " + i.ShipmentTax));
                var basket = shop.Cart(Cart.DefaultName).Cart;
                Assert.Equal(new[] { 34m, 20m, tax, 54m + tax }, new[] { basket.SubTotal, basket.ShippingTotal, basket.TaxTotal, basket.Total });
                Assert.Equal(new Money(54m + tax, "USD").ToString(), step.TotalToPay);

                PlaceCompanyOrder(invoice, false);
                var order = OrderContext.Current.GetPurchaseOrders((Guid)contact.PrimaryKeyId.Value).Single();
                Assert.Equal(new[] { 34m, 20m, tax, 54m + tax, 54m + tax }, new[] { order.SubTotal, order.ShippingTotal, order.TaxTotal, order.Total, order.OrderForms[0].Payments.Cast<Payment>().Single().Amount });
                Assert.Equal(new[] { "Home 1 12.5 5", "Office 1 21.5 15" }, order.OrderForms[0].Shipments.Cast<Shipment>().Select(sh =>
                    order.OrderAddresses.Cast<OrderAddress>().Single(a => a.Name == sh.ShippingAddressId).Line1 + " " + sh.SubTotal.ToString("0.##", CultureInfo.InvariantCulture) + " " + sh.ShippingSubTotal.ToString("0.##", CultureInfo.InvariantCulture)));
            }
        }

        /// <summary>
        /// Back from several addresses to one: the address step has the checkout service reset the shipping address before
        /// it asks the chosen address's shipping options (jquery.addressController.js), so the split basket, with the two
        /// bottles added from a product page since, is one shipment that ships every line, rated and paid once.
        /// </summary>
        [Fact]
        public void AMemberOfAnOrganizationWhoGoesBackFromSeveralAddressesToOneHasEveryLineShippedOnceToIt()
        {
            CheckoutMarketTests.DeleteShippingMethods("en-AU");
            using (var shop = new Shop("oona" + _suffix, "en-AU"))
            {
                var (contact, invoice, ground, home, office) = CompanyBasket(shop, "oona" + _suffix);
                Guid express = CheckoutMarketTests.AddShippingMethod(shop.Visitor, "Express", 15m, false);
                string red = shop.Catalog.VariationCode, white = shop.Catalog.CrossSellCode;
                DeliveryInfo[] Rows(decimal officeRed) => new[]
                {
                    new DeliveryInfo { ProductId = red, Quantity = 1, AddressId = home, ShippingMethodId = ground },
                    new DeliveryInfo { ProductId = red, Quantity = officeRed, AddressId = office, ShippingMethodId = express },
                    new DeliveryInfo { ProductId = white, Quantity = 1, AddressId = office, ShippingMethodId = express },
                };
                string Shipments() => string.Join(", ", new CheckoutService().GetPaymentStepInformation("en-AU").Result.Items.Select(i => i.ShippingAddressContent + " " + i.ShippingMethodName + " " + i.SubtotalCost));
                Assert.True(new CheckoutService().SubmitCompanyAddressForm(true, Guid.Empty, Rows(1), false, null, office).IsSuccess);
                new CartController().AddToCart(red, 2);

                // Rows that leave out the added bottles are refused; rows that ship them split the basket again.
                var refused = new CheckoutService().SubmitCompanyAddressForm(true, Guid.Empty, Rows(1), false, null, office);
                Assert.True(refused.ErrorInMultipleShipment);
                Assert.StartsWith(red + ": 2 to deliver, ", refused.Message);
                Assert.True(new CheckoutService().SubmitCompanyAddressForm(true, Guid.Empty, Rows(3), false, null, office).IsSuccess);
                Assert.Equal("Home 1 Ground delivery $12.50, Office 1 Express delivery $46.50", Shipments());

                // One delivery address, as the address step asks it of a service of each request.
                Assert.True(new CheckoutService().ResetShippingAddress().IsSuccess);
                Assert.True(new CheckoutService().GetShippingOptionsByAddressId(home).IsSuccess);
                Assert.True(new CheckoutService().SubmitCompanyAddressForm(false, ground, new DeliveryInfo[0], false, null, office).IsSuccess);
                Assert.Equal("Home 1 Ground delivery $59.00", Shipments());
                Assert.Equal("$69.90", new CheckoutService().GetPaymentStepInformation("en-AU").Result.TotalToPay);
                var mails = new List<string>();
                PlaceCompanyOrder(invoice, false, mails);
                var order = OrderContext.Current.GetPurchaseOrders((Guid)contact.PrimaryKeyId.Value).Single();
                Assert.Equal(new[] { 59m, 5m, 5.9m, 69.9m, 69.9m }, new[] { order.SubTotal, order.ShippingTotal, order.TaxTotal, order.Total, order.OrderForms[0].Payments.Cast<Payment>().Single().Amount });
                var shipment = order.OrderForms[0].Shipments.Cast<Shipment>().Single();
                Assert.Equal("4 1", string.Join(" ", Shipment.GetShipmentLineItems(shipment).Select(l => Shipment.GetLineItemQuantity(shipment, l.LineItemId).ToString("0", CultureInfo.InvariantCulture))));
                Assert.Equal(2, mails.Count(m => m.Contains("total: 69.90 USD")));
            }
        }
    }
}
