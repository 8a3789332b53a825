using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using Commerce.Tests.Part010;
using Mediachase.BusinessFoundation;
using Mediachase.Commerce;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Commerce.Inventory;
using Mediachase.Commerce.InventoryService;
using Mediachase.Commerce.Manager;
using Mediachase.Commerce.Manager.Apps.Catalog;
using Mediachase.Commerce.Manager.Apps.Catalog.Tabs;
using Mediachase.Commerce.Manager.Catalog.Modules;
using Mediachase.Commerce.Markets;
using Mediachase.Commerce.Pricing;
using Mediachase.MetaDataPlus;
using Mediachase.Web.Console.Controls;
using Xunit;

namespace Commerce.Tests.Part007
{
	/// <summary>
	/// The catalog entry's edit tabs (inventory per warehouse, markets, SEO) on the entry model the edit view keeps
	/// in the session, the warehouse delete command, and the catalog reads behind them, which the catalog context
	/// refuses without a licence; on the database stand-in.
	/// </summary>
	[Collection("ServiceLocator")]
	public class CatalogEntryTabTests : IDisposable
	{
		private readonly CommerceDatabaseHost _host = new CommerceDatabaseHost("ReadWrite");

		public CatalogEntryTabTests()
		{
			// Web configuration (read by pages and the JSON serializer under a request) needs the application paths.
			Part012.WebsiteTests.SetApplicationPaths();
			HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/Apps/Shell/Pages/ContentFrame.aspx", "_a=Catalog&_v=Product-Edit"), new HttpResponse(new StringWriter()));
			SessionStateUtility.AddHttpSessionStateToContext(HttpContext.Current,
				new HttpSessionStateContainer("catalog", new SessionStateItemCollection(), new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
		}

		public void Dispose()
		{
			HttpContext.Current = null;
			_host.Dispose();
		}

		/// <summary>A tab with the controls of its markup, on a page of the current request.</summary>
		private static T Tab<T>() where T : Control, new()
		{
			var tab = new T { Page = new Page() };
			foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (typeof(Control).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract)
					f.SetValue(tab, Activator.CreateInstance(f.FieldType));
			return tab;
		}

		private static TField Field<TField>(object control, string name)
		{
			return (TField)control.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(control);
		}

		private static void Raise(object control, string handler)
		{
			control.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { control, EventArgs.Empty });
		}

		/// <summary>The model of an entry as the edit view keeps it, saved into the session.</summary>
		private static CatalogEntryModel Model(string code, IList<InventoryRecord> inventories, IEnumerable<IPriceDetailValue> prices = null)
		{
			var dto = new CatalogEntryDto();
			var row = dto.CatalogEntry.NewCatalogEntryRow();
			row.CatalogEntryId = 7;
			row.CatalogId = 1;
			row.Code = code;
			row.Name = code;
			row.ClassTypeId = "Variation";
			row.MetaClassId = 0;
			row.IsActive = true;
			row.StartDate = DateTime.UtcNow;
			row.EndDate = DateTime.UtcNow.AddYears(1);
			dto.CatalogEntry.AddCatalogEntryRow(row);
			dto.AcceptChanges();
			var model = new CatalogEntryModel(1, 0, dto, new CatalogRelationDto(), new CatalogAssociationDto(), new CatalogRelationDto(),
				prices ?? new IPriceDetailValue[0], inventories, new Currency("USD"), new List<string> { "en" }, new Dictionary<string, MetaObject>());
			model.SaveToSession(HttpContext.Current.Session);
			return model;
		}

		private static string NewCode(string prefix)
		{
			return prefix + Guid.NewGuid().ToString("N").Substring(0, 8);
		}

		private void Warehouse(string code)
		{
			_host.Get<IWarehouseRepository>().Save(new Warehouse { Code = code, Name = "Warehouse " + code, IsActive = true, ContactInformation = new WarehouseContactInformation() });
		}

		[Fact]
		public void Inventory_is_set_per_warehouse_in_the_entry_model_which_the_catalog_refuses_to_load()
		{
			string north = NewCode("N"), south = NewCode("S"), entry = NewCode("E");
			Warehouse(north);
			Warehouse(south);
			var model = Model(entry, new List<InventoryRecord> { new InventoryRecord { WarehouseCode = north, CatalogEntryCode = entry, PurchaseAvailableQuantity = 8, AdditionalQuantity = 2, IsTracked = true } });

			var tab = Tab<WarehouseInventoryEditTab>();
			Field<DropDownList>(tab, "InventoryStatusList").Items.AddRange(new[] { new ListItem("Enabled", "True"), new ListItem("Disabled", "False") });
			tab.LoadContext(model.CreateContextDictionary());
			var warehouses = Field<DropDownList>(tab, "WarehouseList");
			Assert.NotNull(warehouses.Items.FindByValue(north));
			Assert.NotNull(warehouses.Items.FindByValue(south));

			// Choosing a warehouse shows its stock: purchasable and reserved together.
			warehouses.SelectedValue = north;
			Raise(tab, "WarehouseList_SelectedIndexChanged");
			Assert.Equal("10", Field<TextBox>(tab, "InStockQty").Text);
			Assert.Equal("2", Field<TextBox>(tab, "ReservedQty").Text);

			Field<TextBox>(tab, "InStockQty").Text = "15";
			tab.SaveChanges(model.CreateContextDictionary());

			// A warehouse without a record shows the defaults and gets a record of its own.
			warehouses.SelectedValue = south;
			Raise(tab, "WarehouseList_SelectedIndexChanged");
			Assert.Equal("0", Field<TextBox>(tab, "InStockQty").Text);
			Field<TextBox>(tab, "InStockQty").Text = "4";
			Field<TextBox>(tab, "ReservedQty").Text = "1";
			Field<DropDownList>(tab, "InventoryStatusList").SelectedValue = "False";
			tab.SaveChanges(model.CreateContextDictionary());

			Assert.Equal(2, model.WarehouseInventories.Count);
			InventoryRecord n = model.WarehouseInventories.Single(i => i.WarehouseCode == north);
			InventoryRecord s = model.WarehouseInventories.Single(i => i.WarehouseCode == south);
			Assert.Equal(13m, n.PurchaseAvailableQuantity);
			Assert.Equal(2m, n.AdditionalQuantity);
			Assert.True(n.IsTracked);
			Assert.Equal(3m, s.PurchaseAvailableQuantity);
			Assert.Equal(entry, s.CatalogEntryCode);
			Assert.False(s.IsTracked);

			// The placeholder item is no warehouse.
			warehouses.Items.Insert(0, new ListItem("-", "0"));
			warehouses.SelectedValue = "0";
			Assert.Throws<InvalidOperationException>(() => tab.SaveChanges(model.CreateContextDictionary()));

			// The edit view's model is read from the catalog, which refuses it without a licence.
			var controller = new CatalogEntryController();
			Assert.Throws<LicenseException>(() => controller.CreateCatalogEntryModel(7, 1, 0));
		}

		[Fact]
		public void Entry_markets_list_enabled_markets_keep_disabled_ones_hidden_and_a_price_is_removed_from_the_model()
		{
			var markets = _host.Get<IMarketService>();
			string enabled = NewCode("A").Substring(0, 8), disabled = NewCode("B").Substring(0, 8);
			foreach (var id in new[] { enabled, disabled })
			{
				var market = new MarketImpl(new MarketId(id)) { MarketName = "Market " + id, MarketDescription = String.Empty, IsEnabled = id == enabled, DefaultCurrency = new Currency("USD"), DefaultLanguage = CultureInfo.GetCultureInfo("en") };
				market.CurrenciesCollection.Add(new Currency("USD"));
				markets.CreateMarket(market);
			}
			var prices = new[]
			{
				new PriceDetailValue { PriceValueId = 1, CatalogKey = new CatalogKey("E1"), CustomerPricing = CustomerPricing.AllCustomers, MarketId = new MarketId(enabled), UnitPrice = new Money(10m, new Currency("USD")), MinQuantity = 0, ValidFrom = DateTime.UtcNow },
				new PriceDetailValue { PriceValueId = 2, CatalogKey = new CatalogKey("E1"), CustomerPricing = CustomerPricing.AllCustomers, MarketId = new MarketId(disabled), UnitPrice = new Money(12m, new Currency("USD")), MinQuantity = 0, ValidFrom = DateTime.UtcNow }
			};
			var model = Model(NewCode("E"), new List<InventoryRecord>(), prices);

			var tab = Tab<EntryMarketEditTab>();
			tab.LoadContext(model.CreateContextDictionary());
			var selector = Field<ListToListSelector>(tab, "ltlSelector");
			Assert.NotNull(selector.Items.FindByValue(enabled));
			Assert.Null(selector.Items.FindByValue(disabled));
			Assert.Contains(disabled, Field<HiddenField>(tab, "hfHiddenItems").Value);
			Assert.Empty(selector.GetSelectedItems());

			// Showing disabled markets brings them back from the hidden field, the selection kept.
			selector.Items.FindByValue(enabled).Selected = true;
			Field<CheckBox>(tab, "cbShowDisabledMarkets").Checked = true;
			Raise(tab, "chkListInactive_CheckedChanged");
			Assert.NotNull(selector.Items.FindByValue(disabled));
			Assert.True(selector.Items.FindByValue(enabled).Selected);
			Assert.Equal("[]", Field<HiddenField>(tab, "hfHiddenItems").Value);

			// A price deleted in the pricing grid leaves the model the edit view saves.
			var pricing = Tab<Mediachase.Commerce.Manager.Catalog.Tabs.ProductPricingEditTab>();
			var grid = Field<ComponentArt.Web.UI.Grid>(pricing, "SalePricesGrid");
			grid.Columns.Add("PriceValueId");
			pricing.LoadContext(model.CreateContextDictionary());
			Assert.Equal(2, grid.Items.Count);
			pricing.GetType().GetMethod("Page_Load", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(pricing, new object[] { pricing, EventArgs.Empty });
			grid.RaisePostBackEvent("delete:1");
			Assert.Equal(new MarketId(enabled), CatalogEntryModel.GetModel(HttpContext.Current.Session).PriceValues.Single().MarketId);
		}

		[Fact]
		public void An_entry_related_to_another_gets_the_entry_as_parent_and_the_catalog_refuses_the_save_which_keeps_the_session_model()
		{
			var model = Model(NewCode("E"), new List<InventoryRecord>());
			model.SaveCopyToSession(HttpContext.Current.Session);
			model.SaveToSession(HttpContext.Current.Session);
			var relation = model.CatalogRelationDto.CatalogEntryRelation.NewCatalogEntryRelationRow();
			relation.ParentEntryId = 0;
			relation.ChildEntryId = 8;
			relation.RelationTypeId = "ProductVariation";
			relation.Quantity = 1m;
			relation.GroupName = String.Empty;
			relation.SortOrder = 0;
			model.CatalogRelationDto.CatalogEntryRelation.AddCatalogEntryRelationRow(relation);

			var view = new Mediachase.Commerce.Manager.Core.Controls.EditViewControl { Page = new Page() };
			Assert.Throws<LicenseException>(() => new CatalogEntryController().SaveChanges(model, view));

			Assert.Equal(7, relation.ParentEntryId);
			Assert.Same(model, CatalogEntryModel.GetModel(HttpContext.Current.Session));
		}

		[Fact]
		public void Seo_fields_are_saved_into_the_row_and_a_url_is_checked_against_the_catalog_which_refuses_it()
		{
			var dto = Model(NewCode("E"), new List<InventoryRecord>()).CatalogEntryDto;
			var seo = dto.CatalogItemSeo.NewCatalogItemSeoRow();
			seo.CatalogEntryId = 7;
			seo.LanguageCode = "en";
			seo.Uri = "old-url";
			seo.Title = "Old";
			dto.CatalogItemSeo.AddCatalogItemSeoRow(seo);
			IDictionary context = new Hashtable { { "CatalogItemSeoRow", seo } };

			var tab = Tab<SeoTab>();
			tab.LanguageCode = "en";
			tab.LoadContext(context);
			tab.DataBind();
			Assert.Equal("old-url", Field<TextBox>(tab, "UrlText").Text);
			Assert.Equal("Old", Field<TextBox>(tab, "Title").Text);

			Field<TextBox>(tab, "Title").Text = "Red shirt";
			Field<TextBox>(tab, "Keywords").Text = String.Empty;
			Field<TextBox>(tab, "UrlText").Text = "red-shirt";
			tab.SaveChanges(context);
			Assert.Equal("Red shirt", seo.Title);
			Assert.Equal("red-shirt", seo.Uri);
			Assert.True(seo.IsNull("Keywords"));

			// An empty URL box keeps the stored URL.
			Field<TextBox>(tab, "UrlText").Text = String.Empty;
			tab.SaveChanges(context);
			Assert.Equal("red-shirt", seo.Uri);
			var blank = new ServerValidateEventArgs(String.Empty, false);
			tab.SeoUrlCheck(null, blank);
			Assert.True(blank.IsValid);

			// Whether another item has the URL is asked of the catalog.
			Field<TextBox>(tab, "UrlText").Text = "red-shirt";
			Assert.Throws<LicenseException>(() => tab.SeoUrlCheck(null, new ServerValidateEventArgs("red-shirt", false)));
		}

		[Fact]
		public void Checked_warehouses_are_deleted_an_unknown_one_passed_over_and_none_while_an_active_order_ships_from_one()
		{
			string first = NewCode("D"), second = NewCode("D"), kept = NewCode("K");
			Warehouse(first);
			Warehouse(second);
			Warehouse(kept);
			var repository = _host.Get<IWarehouseRepository>();
			int[] ids = { repository.Get(first).WarehouseId.Value, int.MaxValue, repository.Get(second).WarehouseId.Value };

			Action<int[]> delete = checkedIds =>
			{
				var args = new Dictionary<string, string> { { "GridId", "MyListView" }, { "GridSelectedItems", String.Join(";", checkedIds.Select(id => CalretecListView.MakePrimaryKeyIdString(id.ToString(CultureInfo.InvariantCulture)))) + ";" } };
				((ICommand)Mediachase.BusinessFoundation.Data.AssemblyUtil.LoadObject("Mediachase.Commerce.Manager.Apps.Catalog.CommandHandlers.WarehouseDeleteHandler, Mediachase.Commerce.Manager")).Invoke(null, new CommandParameters("Delete", args));
			};
			delete(ids);

			Assert.Null(repository.Get(first));
			Assert.Null(repository.Get(second));
			Assert.NotNull(repository.Get(kept));

			// A warehouse an active order ships from stops the whole batch (the refusal is shown as the status message).
			string shipping = NewCode("O");
			Warehouse(shipping);
			var orders = _host.Get<EPiServer.Commerce.Order.IOrderRepository>();
			var factory = _host.Get<EPiServer.Commerce.Order.IOrderGroupFactory>();
			var cart = orders.Create<EPiServer.Commerce.Order.ICart>(Guid.NewGuid(), "Default");
			var form = EPiServer.Commerce.Order.IOrderGroupExtensions.GetFirstForm(cart) ?? factory.CreateOrderForm(cart);
			if (!cart.Forms.Contains(form))
				cart.Forms.Add(form);
			var shipment = factory.CreateShipment(cart);
			shipment.WarehouseCode = shipping;
			EPiServer.Commerce.Order.IOrderGroupExtensions.AddShipment(cart, form, shipment);
			var lineItem = factory.CreateLineItem("shirt", cart);
			lineItem.Quantity = 1;
			lineItem.PlacedPrice = 10m;
			EPiServer.Commerce.Order.IOrderGroupExtensions.AddLineItem(cart, shipment, lineItem);
			orders.Save(cart);
			orders.SaveAsPurchaseOrder(cart);
			delete(new[] { repository.Get(kept).WarehouseId.Value, repository.Get(shipping).WarehouseId.Value });
			Assert.NotNull(repository.Get(kept));
			Assert.NotNull(repository.Get(shipping));
		}

		[Fact]
		public void Entry_autocomplete_asks_the_catalog_which_refuses_it()
		{
			HttpContext.Current = null;
			Assert.Throws<LicenseException>(() => new EntrySearchService().GetVariationList("shirt", 2));
			Assert.Throws<LicenseException>(() => new EntrySearchService().GetEntryList("shirt", 0));
		}
	}
}
