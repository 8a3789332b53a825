using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Principal;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Globalization;
using Commerce.Tests.Part010;
using Mediachase.BusinessFoundation;
using Mediachase.Web.Console.Controls;
using Mediachase.Commerce;
using Mediachase.Commerce.Markets;
using Mediachase.MetaDataPlus.Configurator;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Commerce.Catalog.Managers;
using EPiServer.Commerce.Order;
using Mediachase.Commerce.InventoryService;
using Mediachase.Commerce.Manager.Apps.Catalog;
using Mediachase.Commerce.Manager.Apps.Catalog.Tabs;
using Mediachase.Commerce.Manager.Catalog;
using Mediachase.Commerce.Manager.Catalog.Modules;
using Mediachase.Commerce.Manager.Catalog.Tabs;
using Mediachase.Commerce.Manager.Core.Controls;
using Mediachase.Commerce.Pricing;
using Xunit;

namespace Commerce.Tests.Part007
{
	/// <summary>
	/// The back office's catalog jobs from the first code past the catalog's licence check: the catalog system that the
	/// start-up builds for a program that is no web application, over a small catalog, read and changed through the
	/// lists, tabs, controller and handlers that the back office calls.
	/// </summary>
	[Collection("ServiceLocator")]
	public class CatalogJobTests : IDisposable
	{
		static CatalogJobTests()
		{
			// The web application's compiled global resources, which the Resources.* wrappers load by the name ASP.NET
			// gives their assembly.
			AppDomain.CurrentDomain.AssemblyResolve += (sender, args) =>
				new AssemblyName(args.Name).Name == "App_GlobalResources" ? typeof(CatalogJobTests).Assembly : null;
		}

		private readonly CommerceDatabaseHost _host = SmallCatalog.StartHost();
		private readonly SmallCatalog _catalog;

		public CatalogJobTests()
		{
			_catalog = SmallCatalog.Create(_host);
			Part012.WebsiteTests.SetApplicationPaths();
			HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/Apps/Shell/Pages/ContentFrame.aspx", "_a=Catalog&_v=Catalogs"), new HttpResponse(new StringWriter()));
			SessionStateUtility.AddHttpSessionStateToContext(HttpContext.Current,
				new HttpSessionStateContainer("catalog", new SessionStateItemCollection(), new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
		}

		public void Dispose()
		{
			HttpContext.Current = null;
			_host.Dispose();
		}

		/// <summary>A page (a new one unless given) of the current request.</summary>
		internal static Page Page(Page page = null)
		{
			page = page ?? new Page();
			foreach (var field in new[] { "_context", "_request", "_response" })
				typeof(Page).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(page, field == "_context" ? HttpContext.Current
					: field == "_request" ? HttpContext.Current.Request : HttpContext.Current.Response);
			return page;
		}

		/// <summary>A control (or a page) with the controls of its markup, on a page of the current request.</summary>
		internal static T Control<T>() where T : Control, new()
		{
			var control = new T();
			control.Page = Page(control as Page);
			foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (typeof(Control).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract)
					f.SetValue(control, Activator.CreateInstance(f.FieldType));
			return control;
		}

		internal static TField Field<TField>(object control, string name)
		{
			return (TField)control.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(control);
		}

		internal static object Call(object control, string method, params object[] args)
		{
			try
			{
				return control.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).Invoke(control, args);
			}
			catch (TargetInvocationException e)
			{
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}

		[Fact]
		public void The_catalog_list_lists_the_catalogs_in_the_order_asked()
		{
			var second = SmallCatalog.Create(_host);
			var list = Control<ManageCatalog>();
			var listView = new CalretecListViewControl();
			typeof(ManageCatalog).GetField("MyListView", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(list, listView);
			Call(list, "InitDataSource", 0, 20, true, "Name DESC");
			var names = ((DataView)listView.DataSource).Cast<DataRowView>().Select(r => (string)r["Name"]).Where(n => n == _catalog.Name || n == second.Name);
			Assert.Equal(new[] { _catalog.Name, second.Name }.OrderByDescending(n => n, StringComparer.Ordinal), names);
		}

		private static MarketId Market(IMarketService markets)
		{
			var id = new MarketId("M" + Guid.NewGuid().ToString("N").Substring(0, 7));
			var market = new MarketImpl(id) { MarketName = "Market " + id, MarketDescription = String.Empty, IsEnabled = true, DefaultCurrency = new Currency("USD"), DefaultLanguage = CultureInfo.GetCultureInfo("en") };
			market.CurrenciesCollection.Add(new Currency("USD"));
			markets.CreateMarket(market);
			return id;
		}

		[Fact]
		public void An_entry_is_loaded_changed_in_its_tabs_and_saved()
		{
			// The variation is placed in the lower node too.
			var system = _host.Get<ICatalogSystem>();
			var placed = new CatalogRelationDto();
			var placement = placed.NodeEntryRelation.NewNodeEntryRelationRow();
			placement.CatalogId = _catalog.CatalogId;
			placement.CatalogNodeId = _catalog.SubNodeId;
			placement.CatalogEntryId = _catalog.VariationId;
			placement.SortOrder = 0;
			placement.IsPrimary = false;
			placed.NodeEntryRelation.AddNodeEntryRelationRow(placement);
			system.SaveCatalogRelationDto(placed);
			MarketId excluded = Market(_host.Get<IMarketService>());

			// The edit view loads the entry twice: the model its tabs change and the copy it compares with.
			var controller = new CatalogEntryController();
			controller.CreateCatalogEntryModel(_catalog.VariationId, _catalog.CatalogId, _catalog.TopNodeId).SaveCopyToSession(HttpContext.Current.Session);
			var model = controller.CreateCatalogEntryModel(_catalog.VariationId, _catalog.CatalogId, _catalog.TopNodeId);
			model.SaveToSession(HttpContext.Current.Session);
			Assert.Equal(_catalog.VariationCode, model.CatalogEntryDto.CatalogEntry.Single().Code);
			Assert.Equal(new[] { "en" }, model.Languages);

			var view = new EditViewControl { Page = new Page() };
			var inventory = Control<WarehouseInventoryEditTab>();
			Field<DropDownList>(inventory, "InventoryStatusList").Items.AddRange(new[] { new ListItem("Enabled", "True"), new ListItem("Disabled", "False") });
			var markets = Control<EntryMarketEditTab>();
			var pricing = Control<ProductPricingEditTab>();
			var relations = Control<EditProductRelationTab>();
			foreach (Control tab in new Control[] { inventory, markets, pricing, relations })
				view.Controls.Add(tab);
			view.LoadContext(model.CreateContextDictionary());

			// Inventory: the cellar's stock, raised.
			var warehouses = Field<DropDownList>(inventory, "WarehouseList");
			warehouses.SelectedValue = _catalog.WarehouseCode;
			Call(inventory, "WarehouseList_SelectedIndexChanged", inventory, EventArgs.Empty);
			Assert.Equal(24m, decimal.Parse(Field<TextBox>(inventory, "InStockQty").Text, CultureInfo.InvariantCulture));
			Field<TextBox>(inventory, "InStockQty").Text = "30";

			// Markets: the new market excluded.
			var selector = Field<ListToListSelector>(markets, "ltlSelector");
			Assert.Empty(selector.GetSelectedItems());
			selector.Items.FindByValue(excluded.Value).Selected = true;

			// Pricing: the price in the market "US" listed, and deleted.
			var prices = Field<ComponentArt.Web.UI.Grid>(pricing, "SalePricesGrid");
			Assert.Equal(1L, prices.Items[0]["PriceValueId"]);
			Call(pricing, "Page_Load", pricing, EventArgs.Empty);
			prices.RaisePostBackEvent("delete:0");

			// Relations: the two nodes with their paths; the lower one removed.
			var grid = Field<ComponentArt.Web.UI.Grid>(relations, "RelationsGrid");
			Call(relations, "BindForm");
			var paths = Enumerable.Range(0, grid.Items.Count).Select(i => (string)grid.Items[i]["FullPath"]).ToList();
			Assert.Equal(new[] { _catalog.Name + "\\Red\\Rioja", _catalog.Name + "\\Red" }, paths);
			Call(relations, "OnInit", EventArgs.Empty);
			grid.RaisePostBackEvent("delete:0");

			// SEO: the entry's title in English.
			var seo = Control<SeoTab>();
			seo.LanguageCode = "en";
			IDictionary seoContext = new Hashtable { { "CatalogItemSeoRow", model.CatalogEntryDto.CatalogItemSeo.Single() } };
			seo.LoadContext(seoContext);
			seo.DataBind();
			Field<TextBox>(seo, "Title").Text = "Tempranillo, 75 cl";
			seo.SaveChanges(seoContext);

			controller.SaveChanges(model, view);

			var saved = system.GetCatalogEntryDto(_catalog.VariationId);
			Assert.Equal("Tempranillo, 75 cl", saved.CatalogItemSeo.Single().Title);
			Assert.Equal(new[] { _catalog.TopNodeId }, saved.NodeEntryRelation.Select(r => r.CatalogNodeId));
			Assert.Equal(30m, _host.Get<IInventoryService>().Get(_catalog.VariationCode, _catalog.WarehouseCode).PurchaseAvailableQuantity);
			Assert.Empty(_host.Get<IPriceService>().GetCatalogEntryPrices(new CatalogKey(_catalog.VariationCode)));
			var reloaded = controller.CreateCatalogEntryModel(_catalog.VariationId, _catalog.CatalogId, _catalog.TopNodeId);
			Assert.Equal(new[] { excluded.Value }, ((MetaDictionaryItem[])reloaded.MetaObjects["en"]["_ExcludedCatalogEntryMarkets"]).Select(i => i.Value));
			Assert.Null(CatalogEntryModel.GetModel(HttpContext.Current.Session));
		}

		[Fact]
		public void A_nodes_url_is_changed_in_its_seo_tab_and_an_url_another_item_has_is_refused()
		{
			var system = _host.Get<ICatalogSystem>();
			var node = system.GetCatalogNodeDto(_catalog.SubNodeId);
			var seo = Control<SeoTab>();
			seo.LanguageCode = "en";
			IDictionary context = new Hashtable { { "CatalogItemSeoRow", node.CatalogItemSeo.Single() } };
			seo.LoadContext(context);
			seo.DataBind();
			var url = Field<TextBox>(seo, "UrlText");
			Assert.Equal(_catalog.SubNodeCode.ToLowerInvariant() + ".aspx", url.Text);
			Func<bool> free = () =>
			{
				var check = new ServerValidateEventArgs(url.Text, false);
				seo.SeoUrlCheck(null, check);
				return check.IsValid;
			};

			// The node's own URL is its own; the product's and the top node's are taken.
			Assert.True(free());
			url.Text = _catalog.ProductCode.ToLowerInvariant() + ".aspx";
			Assert.False(free());
			url.Text = _catalog.TopNodeCode.ToLowerInvariant() + ".aspx";
			Assert.False(free());

			url.Text = "rioja-reserva-" + _catalog.Suffix + ".aspx";
			Assert.True(free());
			seo.SaveChanges(context);
			system.SaveCatalogNode(node);
			Assert.Equal(_catalog.SubNodeId, system.GetCatalogNodeDto(url.Text, "en").CatalogNode.Single().CatalogNodeId);
		}

		[Fact]
		public void Checked_nodes_and_entries_are_deleted_with_their_entries_by_a_user_who_may()
		{
			HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/Apps/Shell/Pages/ContentFrame.aspx", "_a=Catalog&_v=Node-List&catalogid=" + _catalog.CatalogId), new HttpResponse(new StringWriter()));
			var checkedItems = new[] { CalretecListView.MakePrimaryKeyIdString(_catalog.SubNodeId.ToString(), "Node"), CalretecListView.MakePrimaryKeyIdString(_catalog.ProductId.ToString(), "Product"),
				CalretecListView.MakePrimaryKeyIdString("0", "Variation") };
			var args = new Dictionary<string, string> { { "GridId", "MyListView" }, { "GridSelectedItems", String.Join(";", checkedItems) + ";" } };
			Action delete = () => ((ICommand)Mediachase.BusinessFoundation.Data.AssemblyUtil.LoadObject("Mediachase.Commerce.Manager.Apps.Catalog.CommandHandlers.DeleteSelectedItemsHandler, Mediachase.Commerce.Manager"))
				.Invoke(null, new CommandParameters("Delete", args));
			var system = _host.Get<ICatalogSystem>();
			var permissions = _host.Get<EPiServer.DataAbstraction.PermissionRepository>();
			var catalogPermissions = _host.Get<Mediachase.Commerce.Permissions>().Catalog;
			foreach (var permission in new[] { catalogPermissions.NodeDelete, catalogPermissions.EntryDelete })
				permissions.SavePermissionsAsync(permission, new[] { new EPiServer.Security.SecurityEntity("CatalogEditors", EPiServer.Security.SecurityEntityType.Role) }).Wait();
			var previous = EPiServer.Security.PrincipalInfo.CurrentPrincipal;
			try
			{
				// A user without the permissions deletes nothing.
				EPiServer.Security.PrincipalInfo.CurrentPrincipal = new GenericPrincipal(new GenericIdentity("bob"), new string[0]);
				delete();
				Assert.Equal(2, system.GetCatalogNodesDto(_catalog.CatalogId).CatalogNode.Count);

				EPiServer.Security.PrincipalInfo.CurrentPrincipal = new GenericPrincipal(new GenericIdentity("anna"), new[] { "CatalogEditors" });
				delete();
			}
			finally
			{
				EPiServer.Security.PrincipalInfo.CurrentPrincipal = previous;
			}
			Assert.Equal(new[] { _catalog.TopNodeCode }, system.GetCatalogNodesDto(_catalog.CatalogId).CatalogNode.Select(n => n.Code));
			// The lower node's entry went with it, and the product's variation with the product.
			Assert.Empty(system.GetCatalogEntriesDto(_catalog.CatalogId).CatalogEntry);
		}

		[Fact]
		public void The_entry_search_finds_variations_and_entries_by_part_of_their_name()
		{
			var service = new Mediachase.Commerce.Manager.EntrySearchService();
			Assert.Equal(new[] { _catalog.VariationCode + "|" + _catalog.VariationId, _catalog.CrossSellCode + "|" + _catalog.CrossSellId },
				service.GetVariationList("75cl-" + _catalog.Suffix, 0));
			Assert.Equal(new[] { _catalog.ProductCode + "|" + _catalog.ProductId }, service.GetEntryList("Tempranillo-" + _catalog.Suffix, 1));
			Assert.Empty(service.GetEntryList("Merlot-" + _catalog.Suffix, 1));
		}

		/// <summary>A purchase order of the market in US dollars, shipped by the method from the catalog's cellar, with the quantities of the entries.</summary>
		private OrderReference PlaceOrder(MarketId market, string method, params (string Code, decimal Quantity, decimal Price)[] lines)
		{
			var repository = _host.Get<IOrderRepository>();
			var factory = _host.Get<IOrderGroupFactory>();
			var cart = repository.Create<ICart>(Guid.NewGuid(), "Default");
			cart.MarketId = market;
			cart.Currency = new Currency("USD");
			var form = factory.CreateOrderForm(cart);
			cart.Forms.Add(form);
			var shipment = factory.CreateShipment(cart);
			((Mediachase.Commerce.Orders.Shipment)shipment).ShippingMethodName = method;
			shipment.WarehouseCode = _catalog.WarehouseCode;
			cart.AddShipment(form, shipment);
			foreach (var line in lines)
			{
				var lineItem = factory.CreateLineItem(line.Code, cart);
				lineItem.Quantity = line.Quantity;
				lineItem.PlacedPrice = line.Price;
				cart.AddLineItem(shipment, lineItem);
			}
			repository.Save(cart);
			return repository.SaveAsPurchaseOrder(cart);
		}

		/// <summary>
		/// The report control as the shell loads it, first shown (all markets) and then for the market chosen in its
		/// market filter; returns the currencies it offers and the table its viewer shows.
		/// </summary>
		private static (string[] Currencies, DataTable Table) Report(Control report, MarketId market)
		{
			foreach (var field in new[] { "MarketFilter", "CurrencyFilter" })
				report.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(report, new DropDownList { DataTextField = "Name", DataValueField = field == "MarketFilter" ? "MarketId" : "CurrencyCode" });
			var groupBy = new DropDownList();
			groupBy.Items.Add("Day");
			report.GetType().GetField("GroupBy", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(report, groupBy);
			foreach (var field in new[] { "StartDate", "EndDate" })
				report.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(report, new CalendarDatePicker());
			var viewer = new Microsoft.Reporting.WebForms.ReportViewer();
			report.GetType().GetField("MyReportViewer", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(report, viewer);
			report.Page = Page();
			((TemplateControl)report).AppRelativeVirtualPath = "/Apps/Reporting/" + report.GetType().Name + ".ascx";
			Call(report, "Page_Load", null, EventArgs.Empty);
			Assert.Equal(String.Empty, Field<DropDownList>(report, "MarketFilter").SelectedValue);
			Field<DropDownList>(report, "MarketFilter").SelectedValue = market.Value;
			Call(report, "MarketFilter_SelectedIndexChanged", null, EventArgs.Empty);
			return (Field<DropDownList>(report, "CurrencyFilter").Items.Cast<ListItem>().Select(i => i.Value).ToArray(), (DataTable)viewer.LocalReport.DataSources.Single().Value);
		}

		[Fact]
		public void The_sales_best_sellers_and_shipping_reports_show_the_orders_of_the_entries_in_a_market()
		{
			HttpContext.Current = new HttpContext(new System.Web.Hosting.SimpleWorkerRequest("Apps/Reporting/Report.aspx", "", new StringWriter()));
			MarketId market = Market(_host.Get<IMarketService>());
			PlaceOrder(market, "Ground", (_catalog.VariationCode, 2m, 12.5m), (_catalog.CrossSellCode, 1m, 9m));
			PlaceOrder(market, "Air", (_catalog.VariationCode, 3m, 12.5m));
			string today = DateTime.Now.ToString("yyyy-MM-dd");
			Func<DataRow, string, string> text = (row, column) => row[column] is decimal ? ((decimal)row[column]).ToString("0.##", CultureInfo.InvariantCulture) : Convert.ToString(row[column]);

			var sales = Report(new Mediachase.Commerce.Manager.Apps.Reporting.SalesReport(), market);
			Assert.Equal(new[] { "USD" }, sales.Currencies);
			Assert.Equal(new[] { today + "|USD|2" }, sales.Table.Rows.Cast<DataRow>().Select(r => text(r, "Period") + "|" + text(r, "CurrencyCode") + "|" + text(r, "NumberOfOrders")));

			var bestSellersReport = new Mediachase.Commerce.Manager.Apps.Reporting.BestSellersReport();
			var bestSellers = Report(bestSellersReport, market);
			Assert.Equal(new[] { _catalog.VariationCode + "|5|2", _catalog.CrossSellCode + "|1|1" },
				bestSellers.Table.Rows.Cast<DataRow>().Select(r => text(r, "Code") + "|" + text(r, "Quantity") + "|" + text(r, "NumberOfOrders")));
			// A best seller's code goes to its entry's edit view; a code of no entry goes nowhere.
			foreach (var code in new[] { "No-" + _catalog.Suffix, _catalog.VariationCode })
			{
				var bookmark = new Microsoft.Reporting.WebForms.BookmarkNavigationEventArgs(code);
				try { Call(bestSellersReport, "MyReportViewer_BookmarkNavigation", null, bookmark); }
				catch (System.Threading.ThreadAbortException) { System.Threading.Thread.ResetAbort(); }
				Assert.True(bookmark.Cancel);
			}
			Assert.EndsWith("?_a=Catalog&_v=Variation-Edit&catalogentryid=" + _catalog.VariationId + "&bestSellerReport=1", HttpContext.Current.Response.RedirectLocation);

			var shipping = Report((Control)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(Mediachase.Commerce.Manager.Apps.Reporting.ShippingReport)), market);
			Assert.Equal(new[] { "Air|1", "Ground|1" }, shipping.Table.Rows.Cast<DataRow>().Select(r => text(r, "ShippingMethodName") + "|" + text(r, "NumberOfShipments")));
		}

		/// <summary>
		/// The line item's meta-data tab without its field editors, which it loads from their markup (only the web
		/// application compiles it) for the user fields that other tests give the line item class.
		/// </summary>
		private sealed class MetaDataTabWithoutEditors : Mediachase.Commerce.Manager.Core.MetaData.EditTab
		{
			public override void DataBind()
			{
			}
		}

		[Fact]
		public void The_add_line_item_dialog_finds_an_entry_in_the_catalog_index_and_adds_it_to_an_order_and_two_to_a_cart()
		{
			var system = _host.Get<ICatalogSystem>();
			MarketId market = Market(_host.Get<IMarketService>());
			foreach (var (code, price) in new[] { (_catalog.VariationCode, 11m), (_catalog.CrossSellCode, 8m) })
				_host.Get<IPriceService>().SetCatalogEntryPrices(new CatalogKey(code), new IPriceValue[]
				{
					new PriceValue { CatalogKey = new CatalogKey(code), MarketId = market, CustomerPricing = CustomerPricing.AllCustomers,
						ValidFrom = DateTime.UtcNow.AddDays(-1), MinQuantity = 0, UnitPrice = new Money(price, new Currency("USD")) }
				});

			// The catalog's entries in the index of the Solr stand-in that the search options name.
			var search = new Mediachase.Search.SearchOptions { DefaultSearchProvider = "SolrSearchProvider" };
			search.SearchProviders["SolrSearchProvider"] = new Dictionary<string, string>
			{
				{ "type", "Mediachase.Search.Providers.Solr35.SolrSearchProvider, Mediachase.Search.Providers.Solr35" }, { "url", Part018.SolrSearchTests.SolrUrl },
				{ "queryBuilderType", "Mediachase.Search.Providers.Solr35.SolrSearchQueryBuilder, Mediachase.Search.Providers.Solr35" }, { "shareCores", "false" }
			};
			var host = EPiServer.ServiceLocation.ServiceLocator.Current;
			// The back office's catalog service, which the web application's start-up registers from the back office's assembly.
			var catalogService = new Mediachase.ConsoleManager.Apps.Catalog.CatalogService(system, _host.Get<Mediachase.Commerce.Inventory.IWarehouseRepository>(), _host.Get<IInventoryService>());
			EPiServer.ServiceLocation.ServiceLocator.SetLocator(new Part012.OverridingLocator(host, new Dictionary<Type, object>
				{ { typeof(Mediachase.Search.SearchOptions), search }, { typeof(Mediachase.ConsoleManager.Apps.Catalog.CatalogService), catalogService } }));
			// The site's culture, which the catalog's meta data follows.
			var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
			System.Threading.Thread.CurrentThread.CurrentCulture = CultureInfo.GetCultureInfo("en");
			try
			{
				var nodes = new[] { _catalog.TopNodeId, _catalog.SubNodeId }.ToDictionary(id => id, id => system.GetCatalogNode(id));
				new Mediachase.Search.Extensions.Indexers.CatalogIndexBuilder(new Mediachase.Search.SearchManager(Mediachase.Commerce.Core.AppContext.Current.ApplicationName, search))
					.IndexEntries(_catalog.Name, "en", new[] { _catalog.ProductCode, _catalog.VariationCode, _catalog.CrossSellCode }.Select(code => system.GetCatalogEntry(code)), nodes);

				var repository = _host.Get<IOrderRepository>();
				// The dialog opened on an order group, as its address gives it.
				Func<string, Mediachase.Commerce.Manager.Apps.Order.Modules.CatalogEntrySearchDialog> open = query =>
				{
					OrderCommandTests.Request("_a=Order&_v=CatalogEntrySearch&" + query);
					var opened = Control<Mediachase.Commerce.Manager.Apps.Order.Modules.CatalogEntrySearchDialog>();
					// The list's templates, which its view's columns give in the web application, and its pager's list.
					var list = Field<CalretecListViewControl>(opened, "MyListView").CurrentListView;
					list.LayoutTemplate = new ViewColumnsTemplate(new List<Mediachase.Web.Console.Config.ViewColumn>(), true);
					list.ItemTemplate = new ViewColumnsTemplate(new List<Mediachase.Web.Console.Config.ViewColumn>(), false);
					var pager = Field<CalretecListViewControl>(opened, "MyListView").CurrentPager;
					typeof(DataPager).GetField("_pageableContainer", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(pager, list);
					Call(opened, "Page_Load", null, EventArgs.Empty);
					return opened;
				};
				// The entry chosen, its entry type's control (EntryTypes/CatalogEntry.ascx, which the dialog loads) offers its
				// price in the order's market; the quantity given is added.
				Action<Mediachase.Commerce.Manager.Apps.Order.Modules.CatalogEntrySearchDialog, string, string, string> add = (opened, code, price, quantity) =>
				{
					Field<System.Web.UI.HtmlControls.HtmlInputHidden>(opened, "SelectedEntryId").Value = code;
					Call(opened, "ConfigureButton_Click", null, EventArgs.Empty);
					Assert.Equal(code, Field<Label>(opened, "SelectedEntryLabel").Text);
					var entryType = Control<Mediachase.Commerce.Manager.Apps.Order.EntryTypes.CatalogEntry>();
					Field<DropDownList>(entryType, "DiscountAmountType").Items.AddRange(new[] { new ListItem("%", "1"), new ListItem("Value", "2") });
					typeof(Mediachase.Commerce.Manager.Apps.Order.EntryTypes.CatalogEntry).GetField("MetaDataTab", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(entryType, new MetaDataTabWithoutEditors());
					Field<Panel>(opened, "ControlPanel").Controls.Add(entryType);
					Call(entryType, "Page_Init", null, EventArgs.Empty);
					Call(entryType, "Page_Load", null, EventArgs.Empty);
					var selected = catalogService.GetCatalogEntry(code,
						new CatalogEntryResponseGroup(CatalogEntryResponseGroup.ResponseGroup.CatalogEntryInfo | CatalogEntryResponseGroup.ResponseGroup.Children | CatalogEntryResponseGroup.ResponseGroup.Nodes));
					entryType.LoadContext(new Hashtable { { "SelectedEntry", selected }, { "DoInitialization", true }, { "SelectedCatalog", _catalog.Name } });
					Assert.Equal(price, Field<TextBox>(entryType, "UnitPrice").Text);
					Field<TextBox>(entryType, "QuantityValue").Text = quantity;
					Call(opened, "AddItemButton_Click", null, EventArgs.Empty);
				};
				Func<IEnumerable<ILineItem>, IEnumerable<string>> texts = lines =>
					lines.Select(l => l.Code + "|" + l.Quantity.ToString("0.##", CultureInfo.InvariantCulture) + "|" + l.PlacedPrice.ToString("0.##", CultureInfo.InvariantCulture)).OrderBy(l => l, StringComparer.Ordinal);

				// A purchase order of the market shipped from the catalog's cellar, with the other wine.
				int orderId = PlaceOrder(market, "Ground", (_catalog.CrossSellCode, 1m, 9m)).OrderGroupId;
				int shipmentId = repository.Load<IPurchaseOrder>(orderId).GetFirstShipment().ShipmentId;
				var dialog = open("id=" + orderId + "&ContainerId=" + shipmentId + "&CommandViewName=PurchaseOrder-ObjectView");
				var catalogs = Field<DropDownList>(dialog, "ddlCatalogs");
				Assert.NotNull(catalogs.Items.FindByValue(_catalog.Name));

				// A word no entry of the catalog holds finds nothing; the wine's name finds the product and its variation.
				catalogs.SelectedValue = _catalog.Name;
				Func<string, Mediachase.Commerce.Catalog.DataSources.CatalogIndexSearchDataSource> find = keyword =>
				{
					Field<TextBox>(dialog, "tbKeywordValue").Text = keyword;
					Call(dialog, "SearchButton_Click", null, EventArgs.Empty);
					Assert.Equal("", Field<Label>(dialog, "lblErrorInfo").Text);
					return (Mediachase.Commerce.Catalog.DataSources.CatalogIndexSearchDataSource)Field<CalretecListViewControl>(dialog, "MyListView").DataSource;
				};
				Assert.Equal(0, find("Merlot").TotalResults);
				var found = find("Tempranillo");
				Assert.Equal(new[] { _catalog.ProductCode, _catalog.VariationCode }.OrderBy(c => c, StringComparer.Ordinal), found.CatalogEntriesDto.CatalogEntry.Select(e => e.Code).OrderBy(c => c, StringComparer.Ordinal));
				add(dialog, _catalog.VariationCode, "11.00", "2");

				// The order, edited in the user's session, is saved by the edit mode's save.
				Assert.True(OrderCommandTests.Run("Mediachase.Commerce.Manager.Order.CommandHandlers.PurchaseOrderHandlers.SaveChangesHandler"), OrderCommandTests.Messages());
				Assert.Equal(new[] { _catalog.CrossSellCode + "|1|9", _catalog.VariationCode + "|2|11" }, texts(repository.Load<IPurchaseOrder>(orderId).GetFirstShipment().LineItems));

				// A cart of the market (the serialized carts feature on, the dialog loads it through the order repository) gets
				// both wines, one after the other, each saved by the dialog.
				var cart = repository.Create<ICart>(Guid.NewGuid(), "Default");
				cart.MarketId = market;
				cart.Currency = new Currency("USD");
				var form = _host.Get<IOrderGroupFactory>().CreateOrderForm(cart);
				cart.Forms.Add(form);
				var cartShipment = _host.Get<IOrderGroupFactory>().CreateShipment(cart);
				cartShipment.WarehouseCode = _catalog.WarehouseCode;
				cart.AddShipment(form, cartShipment);
				int cartId = repository.Save(cart).OrderGroupId;
				add(open("id=" + cartId + "&CommandViewName=ShoppingCart-ObjectView"), _catalog.VariationCode, "11.00", "2");
				add(open("id=" + cartId + "&CommandViewName=ShoppingCart-ObjectView"), _catalog.CrossSellCode, "8.00", "3");
				Assert.Equal(new[] { _catalog.CrossSellCode + "|3|8", _catalog.VariationCode + "|2|11" }, texts(repository.Load<ICart>(cartId).GetAllLineItems()));
			}
			finally
			{
				System.Threading.Thread.CurrentThread.CurrentCulture = culture;
				EPiServer.ServiceLocation.ServiceLocator.SetLocator(host);
			}
		}
	}
}
