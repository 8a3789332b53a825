using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Security.Principal;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Commerce.Tests.Part010;
using Commerce.Tests.Part015;
using EPiServer.Commerce.Order;
using EPiServer.Security;
using Mediachase.BusinessFoundation;
using Mediachase.Commerce;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Manager.Apps.Order.Modules;
using Mediachase.Commerce.Manager.Apps_Code.Order;
using Mediachase.Commerce.Manager.Core.Controls;
using Mediachase.Commerce.Markets;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.DataSources;
using Mediachase.Commerce.Pricing;
using Mediachase.Commerce.Security;
using Xunit;

namespace Commerce.Tests.Part007
{
	/// <summary>
	/// The order dialogs that edit an order in place (currency and market quick edit, a line item's state), the order
	/// search list's date filter and the create-return dialog, as the shell loads them: the module with the controls its
	/// markup declares, in a page, on an order of two line items saved in the database stand-in.
	/// </summary>
	[Collection("ServiceLocator")]
	public class OrderSearchAndCreateTests
	{
		static OrderSearchAndCreateTests()
		{
			// The web application's compiled global resources, which the Resources.* wrappers load by the name ASP.NET
			// gives their assembly.
			AppDomain.CurrentDomain.AssemblyResolve += (sender, args) =>
				new AssemblyName(args.Name).Name == "App_GlobalResources" ? typeof(OrderSearchAndCreateTests).Assembly : null;
		}

		/// <summary>Runs the code as in the web application at "/", whose root the controls resolve their URLs against.</summary>
		private static void InApplication(Action code)
		{
			AppDomain.CurrentDomain.SetData(".appVPath", "/");
			try
			{
				code();
			}
			finally
			{
				AppDomain.CurrentDomain.SetData(".appVPath", null);
			}
		}

		/// <summary>The module with the controls its markup declares, in a page with a script manager.</summary>
		private static T Module<T>(params (string Field, Control Control)[] controls) where T : UserControl, new()
		{
			var module = new T { AppRelativeTemplateSourceDirectory = "~/Apps/Order/Modules/" };
			foreach (var (field, control) in controls)
			{
				control.ID = field;
				typeof(T).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(module, control);
				module.Controls.Add(control);
			}
			var page = (Page)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(Page));
			foreach (var field in typeof(Page).GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
				if (field.FieldType == typeof(HttpContext) || field.FieldType == typeof(HttpRequest) || field.FieldType == typeof(HtmlForm))
					field.SetValue(page, field.FieldType == typeof(HttpContext) ? HttpContext.Current : field.FieldType == typeof(HtmlForm) ? new HtmlForm() : HttpContext.Current.Request);
			typeof(Page).GetField("scriptManager", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(page,
				Activator.CreateInstance(typeof(ClientScriptManager), BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { page }, null));
			page.AppRelativeTemplateSourceDirectory = "~/Apps/Shell/Pages/";
			module.Page = page;
			return module;
		}

		/// <summary>Makes the page's request a postback of its form, as the dialog's save button posts it.</summary>
		private static void PostBack(Page page)
		{
			typeof(Page).GetField("isPostBack", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(page, true);
		}

		private static void Call(object module, string method)
		{
			try
			{
				module.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(module, new object[] { null, EventArgs.Empty });
			}
			catch (TargetInvocationException e)
			{
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}

		/// <summary>A market selling in US dollars and euros, where the shirt costs 8 euros and the cap has no euro price.</summary>
		private static IMarket Market(CommerceDatabaseHost host)
		{
			var marketId = new MarketId("Q" + Guid.NewGuid().ToString("N").Substring(0, 6));
			var created = new MarketImpl(marketId) { MarketName = "Quick " + marketId, MarketDescription = "Quick", DefaultCurrency = new Currency("USD"), DefaultLanguage = new CultureInfo("en"), IsEnabled = true };
			created.CurrenciesCollection.Add(new Currency("USD"));
			created.CurrenciesCollection.Add(new Currency("EUR"));
			host.Get<IMarketService>().CreateMarket(created);
			host.Get<IPriceService>().SetCatalogEntryPrices(new CatalogKey("shirt"), new IPriceValue[]
			{
				new PriceValue { CatalogKey = new CatalogKey("shirt"), MarketId = marketId, CustomerPricing = CustomerPricing.AllCustomers,
					ValidFrom = DateTime.UtcNow.AddDays(-1), MinQuantity = 0, UnitPrice = new Money(8m, new Currency("EUR")) }
			});
			return host.Get<IMarketService>().GetMarket(marketId);
		}

		/// <summary>A cart of the market in US dollars with a shirt and a cap at 10 each, two of each.</summary>
		private static ICart Cart(CommerceDatabaseHost host, IMarket market)
		{
			var repository = host.Get<IOrderRepository>();
			var factory = host.Get<IOrderGroupFactory>();
			var cart = repository.Create<ICart>(Guid.NewGuid(), Mediachase.Commerce.Orders.Cart.DefaultName);
			cart.MarketId = market.MarketId;
			cart.Currency = new Currency("USD");
			var form = cart.GetFirstForm() ?? factory.CreateOrderForm(cart);
			if (!cart.Forms.Contains(form))
				cart.Forms.Add(form);
			var shipment = factory.CreateShipment(cart);
			shipment.WarehouseCode = "default";
			cart.AddShipment(form, shipment);
			foreach (var code in new[] { "shirt", "cap" })
			{
				var lineItem = factory.CreateLineItem(code, cart);
				lineItem.Quantity = 2;
				lineItem.PlacedPrice = 10m;
				cart.AddLineItem(shipment, lineItem);
			}
			repository.Save(cart);
			return cart;
		}

		private static IPurchaseOrder PurchaseOrder(CommerceDatabaseHost host, IMarket market)
		{
			var repository = host.Get<IOrderRepository>();
			return repository.Load<IPurchaseOrder>(repository.SaveAsPurchaseOrder(Cart(host, market)).OrderGroupId);
		}

		private class Rows : ITemplate
		{
			private readonly string _id;
			public Rows(string id) { _id = id; }
			public void InstantiateIn(Control container) { container.Controls.Add(new PlaceHolder { ID = _id }); }
		}

		/// <summary>The customer list view of the dialogs, with the layout and rows that its view gives in the application.</summary>
		private static Mediachase.Commerce.Manager.Apps.Customer.Modules.CalretecListViewControlWithoutDockTop ListView()
		{
			var listView = new Mediachase.Commerce.Manager.Apps.Customer.Modules.CalretecListViewControlWithoutDockTop();
			var rows = new Mediachase.Web.Console.Controls.CalretecListView { LayoutTemplate = new Rows("itemPlaceholder"), ItemTemplate = new Rows(null) };
			foreach (var (field, control) in new (string, Control)[] { ("MainListView", rows), ("panelMainListView", new UpdatePanel()) })
			{
				control.ID = field;
				listView.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(listView, control);
				listView.Controls.Add(control);
			}
			return listView;
		}

		private static T WithUser<T>(Func<T> code)
		{
			var previous = PrincipalInfo.CurrentPrincipal;
			PrincipalInfo.CurrentPrincipal = new GenericPrincipal(new GenericIdentity("anna"), new[] { "Admins" });
			try
			{
				return code();
			}
			finally
			{
				PrincipalInfo.CurrentPrincipal = previous;
			}
		}

		private static (string, Control)[] Buttons()
		{
			return new (string, Control)[] { ("lblErrorInfo", new Label()), ("Label7", new Label()), ("btnSave", new IMButton()), ("btnCancel", new IMButton()) };
		}

		/// <summary>
		/// The currency quick edit of a cart lists the catalog's currencies, behind the catalog's licence check. Saved
		/// in euros (the posted form), the cart's line items are priced anew: the shirt at its euro price, the cap,
		/// which has none, taken out; the cart then goes to the cart validation workflow, which reads the catalog and
		/// so stops at its licence check too.
		/// </summary>
		[Fact]
		public void The_currency_quick_edit_reprices_a_carts_line_items_up_to_the_catalog_licence_check()
		{
			using (var host = new CommerceDatabaseHost("ReadWrite"))
			InApplication(() =>
			{
				var market = Market(host);
				var cartId = Cart(host, market).OrderLink.OrderGroupId;
				OrderCommandTests.Request("id=" + cartId + "&CommandViewName=ShoppingCart-ObjectView");
				var dialog = Module<OrderGroupQuickEdit>(Buttons().Append(("ddOrderCurrencyList", new DropDownList())).ToArray());
				Assert.Throws<LicenseException>(() => Call(dialog, "Page_Load"));

				OrderCommandTests.Request("id=" + cartId + "&CommandViewName=ShoppingCart-ObjectView");
				var currencies = new DropDownList();
				currencies.Items.Add("USD");
				currencies.Items.Add(new ListItem("EUR") { Selected = true });
				dialog = Module<OrderGroupQuickEdit>(Buttons().Append(("ddOrderCurrencyList", currencies)).ToArray());
				PostBack(dialog.Page);
				Call(dialog, "Page_Load");
				Assert.Throws<LicenseException>(() => Call(dialog, "btnSave_ServerClick"));

				var cart = (IOrderGroup)typeof(OrderGroupQuickEdit).GetField("_currentOrderGroup", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog);
				Assert.Equal(new Currency("EUR"), cart.Currency);
				Assert.Equal(new Currency("EUR"), HttpContext.Current.Session["SelectedCurrencySessionKey"]);
				var lineItem = cart.GetAllLineItems().Single();
				Assert.Equal(("shirt", 8m), (lineItem.Code, lineItem.PlacedPrice));
			});
		}

		/// <summary>
		/// The market quick edit takes the user's purchase order into edit mode and moves it to the chosen market; a
		/// currency the new market does not sell in gives way to its default one. Nothing is saved until the order is.
		/// </summary>
		[Fact]
		public void The_market_quick_edit_moves_a_purchase_order_to_the_market_and_its_default_currency()
		{
			using (var host = new CommerceDatabaseHost("ReadWrite"))
			InApplication(() =>
			{
				var order = PurchaseOrder(host, Market(host));
				var orderId = order.OrderLink.OrderGroupId;
				var euro = new MarketImpl(new MarketId("E" + Guid.NewGuid().ToString("N").Substring(0, 6))) { MarketName = "Euro", MarketDescription = "Euro", DefaultCurrency = new Currency("EUR"), DefaultLanguage = new CultureInfo("en"), IsEnabled = true };
				euro.CurrenciesCollection.Add(new Currency("EUR"));
				host.Get<IMarketService>().CreateMarket(euro);

				var moved = WithUser(() =>
				{
					OrderCommandTests.Request("id=" + orderId);
					var markets = new DropDownList { DataTextField = "MarketName", DataValueField = "MarketId" };
					var dialog = Module<OrderGroupMarketQuickEdit>(Buttons().Append(("ddOrderMarketList", markets)).ToArray());
					Call(dialog, "Page_Load");
					Assert.Equal(order.MarketId.Value, markets.SelectedValue);
					markets.ClearSelection();
					markets.Items.FindByValue(euro.MarketId.Value).Selected = true;
					Call(dialog, "btnSave_ServerClick");
					Guid? editor;
					Assert.True(OrderHelper.IsPurchaseOrderInEditMode(orderId, out editor));
					Assert.Equal(euro.MarketId.Value, HttpContext.Current.Session["SelectedMarketSessionKey"]);
					return OrderHelper.GetPurchaseOrderById(orderId);
				});
				Assert.Equal((euro.MarketId, new Currency("EUR")), (((IOrderGroup)moved).MarketId, ((IOrderGroup)moved).Currency));
				Assert.Equal(2, moved.GetAllLineItems().Count());
				Assert.NotEqual(euro.MarketId, host.Get<IOrderRepository>().Load<IPurchaseOrder>(orderId).MarketId);
			});
		}

		/// <summary>
		/// The line-item state dialog offers the states with none chosen, sets the chosen state on the line item of
		/// the order being edited, and the state is saved with the order; opened again, it shows the state.
		/// </summary>
		[Fact]
		public void A_line_items_state_is_changed_in_the_order_being_edited_and_saved_with_it()
		{
			using (var host = new CommerceDatabaseHost("ReadWrite"))
			InApplication(() =>
			{
				var order = PurchaseOrder(host, Market(host));
				var orderId = order.OrderLink.OrderGroupId;
				var lineItemId = order.GetAllLineItems().Last().LineItemId;
				WithUser(() =>
				{
					OrderCommandTests.Request("id=" + orderId + "&LineItemId=" + lineItemId);
					OrderHelper.SwitchPurchaseOrderToEditMode(OrderHelper.GetPurchaseOrderById(orderId), PrincipalInfo.CurrentPrincipal.GetContactId());
					var states = new DropDownList();
					var dialog = Module<OrderLineItemChangeState>(("ddStates", states), ("btnSave", new IMButton()), ("btnCancel", new IMButton()));
					Call(dialog, "Page_Load");
					Assert.Equal(("-1", 9), (states.SelectedValue, states.Items.Count));
					states.ClearSelection();
					states.Items.FindByValue("ItemSent").Selected = true;
					Call(dialog, "btnSave_ServerClick");
					var edited = OrderHelper.GetPurchaseOrderById(orderId);
					Assert.Equal("ItemSent", edited.OrderForms[0].LineItems.FindItem(lineItemId).Status);
					host.Get<IOrderRepository>().Save(edited);
					return 0;
				});

				var saved = (PurchaseOrder)host.Get<IOrderRepository>().Load<IPurchaseOrder>(orderId);
				Assert.Equal(new string[] { null, "ItemSent" }, saved.OrderForms[0].LineItems.ToArray().Select(l => l.Status));
				OrderCommandTests.Request("id=" + orderId + "&LineItemId=" + lineItemId);
				var reopened = new DropDownList();
				Call(Module<OrderLineItemChangeState>(("ddStates", reopened), ("btnSave", new IMButton()), ("btnCancel", new IMButton())), "Page_Load");
				Assert.Equal("ItemSent", reopened.SelectedValue);
			});
		}

		/// <summary>
		/// The order search list finds the purchase orders of its market created in the chosen date range: today's
		/// order for "today", and for a custom range of days only the order created then.
		/// </summary>
		[Fact]
		public void The_order_search_list_finds_the_orders_created_in_the_date_range()
		{
			using (var host = new CommerceDatabaseHost("ReadWrite"))
			InApplication(() =>
			{
				var market = Market(host);
				var today = PurchaseOrder(host, market).OrderLink.OrderGroupId;
				var old = PurchaseOrder(host, market).OrderLink.OrderGroupId;
				var then = DateTime.Today.AddDays(-40);
				using (var connection = new System.Data.SqlClient.SqlConnection(DatabaseHost.ConnectionString))
				{
					connection.Open();
					var command = new System.Data.SqlClient.SqlCommand("update OrderGroup set Created = @Then where OrderGroupId = @Id; update OrderGroup_PurchaseOrder set Created = @Then where ObjectId = @Id", connection);
					command.Parameters.AddWithValue("@Then", then.AddHours(12).ToUniversalTime());
					command.Parameters.AddWithValue("@Id", old);
					command.ExecuteNonQuery();
				}
				OrderCommandTests.Request("");
				Func<string, DateTime, int[]> search = (range, day) =>
				{
					var dateRange = new DropDownList();
					dateRange.Items.Add(new ListItem("All", ""));
					dateRange.Items.Add(new ListItem("Today", "today"));
					dateRange.Items.Add(new ListItem("Custom", "customrange"));
					dateRange.SelectedValue = range;
					var classType = new DropDownList();
					classType.Items.Add("PurchaseOrder");
					var markets = new DropDownList();
					markets.Items.Add(market.MarketId.Value);
					var dataSource = new OrderDataSource();
					var listView = new CalretecListViewControl();
					var list = Module<Mediachase.Commerce.Manager.Order.OrderSearchList>(("DateRange", dateRange), ("ClassType", classType), ("MarketsList", markets),
						("StartDate", new CalendarDatePicker { Value = day }), ("EndDate", new CalendarDatePicker { Value = day }), ("tbRmaNUmber", new TextBox()),
						("OrderNumber", new TextBox()), ("OrderStatusList", new DropDownList()), ("CustomerKeyword", new TextBox()), ("CustomerPhone", new TextBox()),
						("CustomerEmail", new TextBox()), ("OrderListDataSource", dataSource), ("MyListView", listView));
					typeof(Mediachase.Commerce.Manager.Order.OrderSearchList).GetMethod("InitDataSource", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(list, new object[] { 0, 20, "" });
					int[] found = null;
					((IDataSource)dataSource).GetView(listView.DataMember).Select(new DataSourceSelectArguments(), data => found = data.Cast<IOrderGroup>().Select(o => o.OrderLink.OrderGroupId).ToArray());
					return found;
				};

				Assert.Equal(new[] { today, old }, search("", DateTime.MinValue).OrderBy(id => id));
				Assert.Equal(new[] { today }, search("today", DateTime.MinValue));
				Assert.Equal(new[] { old }, search("customrange", then));
				Assert.Empty(search("customrange", then.AddDays(1)));
			});
		}

		/// <summary>
		/// The create-return dialog, opened on a purchase order, takes it into edit mode and adds a new return form with
		/// a return shipment of the order's shipment, marked unsaved and showing no comment, with nothing to return
		/// yet (save is off); saved, its comment is the one entered; cancelled, the order leaves edit mode without it.
		/// </summary>
		[Fact]
		public void The_create_return_dialog_adds_a_return_form_to_the_order_being_edited()
		{
			using (var host = new CommerceDatabaseHost("ReadWrite"))
			InApplication(() => WithUser(() =>
			{
				var order = PurchaseOrder(host, Market(host));
				var orderId = order.OrderLink.OrderGroupId;
				OrderCommandTests.Request("id=" + orderId);
				var listView = ListView();
				var comments = new TextBox();
				var save = new IMButton();
				var dialog = Module<OrderCreateReturn>(("lblErrorInfo", new Label()), ("DialogContentPanel", new UpdatePanel()), ("MyListView", listView),
					("BlockHeaderLight1", new Mediachase.Commerce.Manager.Apps.Common.Design.BlockHeaderLight()), ("bhl", new Mediachase.Commerce.Manager.Apps.Common.Design.BlockHeaderLight()),
					("InvalidDiscountsBlockHeader", new Mediachase.Commerce.Manager.Apps.Common.Design.BlockHeaderLight()), ("ItemsTotal", new Label()), ("InvalidDiscountsTotal", new Label()),
					("OrderTotal", new Label()), ("tbComments", comments), ("NoInvalidatedDiscounts", new PlaceHolder()), ("rptInvalidDiscounts", new Repeater()),
					("btnSave", save), ("btnCancel", new IMButton()));
				dialog.Page.Controls.Add(new CommandManager());
				Call(dialog, "Page_Load");

				Guid? editor;
				Assert.True(OrderHelper.IsPurchaseOrderInEditMode(orderId, out editor));
				var edited = (IPurchaseOrder)OrderHelper.GetPurchaseOrderById(orderId);
				var returnForm = edited.ReturnForms.Single();
				Assert.Equal("#UnsavedReturnForm#", returnForm.ReturnComment);
				Assert.Equal("", comments.Text);
				Assert.Single(returnForm.Shipments);
				Assert.True(save.Disabled);

				comments.Text = "Too small";
				Call(dialog, "btnSave_ServerClick");
				Assert.Equal("Too small", edited.ReturnForms.Single().ReturnComment);

				Call(dialog, "btnCancel_ServerClick");
				Assert.False(OrderHelper.IsPurchaseOrderInEditMode(orderId, out editor));
				Assert.Empty(((IPurchaseOrder)OrderHelper.GetPurchaseOrderById(orderId)).ReturnForms);
				return 0;
			}));
		}

		/// <summary>
		/// The catalog-entry search dialog, opened on a cart, finds the cart's shipment and then lists the catalogs to
		/// search in, which it reads through the catalog context: that stops at the catalog's licence check.
		/// </summary>
		[Fact]
		public void The_catalog_entry_search_dialog_looks_up_the_catalogs_behind_the_licence_check()
		{
			using (var host = new CommerceDatabaseHost("ReadWrite"))
			InApplication(() =>
			{
				var cartId = Cart(host, Market(host)).OrderLink.OrderGroupId;
				OrderCommandTests.Request("id=" + cartId + "&CommandViewName=ShoppingCart-ObjectView");
				var error = new Label();
				var catalogs = new DropDownList();
				var dialog = Module<CatalogEntrySearchDialog>(("MyListView", new CalretecListViewControl()), ("lblErrorInfo", error), ("SearchTable", new HtmlTable()),
					("AdvancedTable", new HtmlTable()), ("ddlCatalogs", catalogs), ("ddlLanguages", new DropDownList()), ("ddlEntryTypes", new DropDownList()),
					("tbKeywordValue", new TextBox()), ("DockTop", new McDock()), ("CancelButton", new Button()), ("ConfigureButton", new Button()));

				Assert.Throws<LicenseException>(() => Call(dialog, "Page_Load"));
				Assert.Equal("", error.Text);
				Assert.Equal(OrderHelper.GetShoppingCartById(cartId).OrderForms[0].Shipments[0].ShipmentId,
					((IShipment)typeof(CatalogEntrySearchDialog).GetProperty("CurrentShipment", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog)).ShipmentId);
				Assert.Equal("[all]", catalogs.Items.Cast<ListItem>().Single().Value);
			});
		}

		/// <summary>
		/// The shipment-details dialog shows the shipment's address and method, and "no address" for a shipment without
		/// one, with the shipment's line items in its list.
		/// </summary>
		[Fact]
		public void The_shipment_details_dialog_shows_the_shipments_address_method_and_line_items()
		{
			using (var host = new CommerceDatabaseHost("ReadWrite"))
			InApplication(() =>
			{
				var order = PurchaseOrder(host, Market(host));
				var shipment = order.GetFirstShipment();
				var address = host.Get<IOrderGroupFactory>().CreateOrderAddress(order);
				address.Id = "Home";
				address.Line1 = "1 Harbour Street";
				address.City = "Leith";
				shipment.ShippingAddress = address;
				((Shipment)shipment).ShippingMethodName = "Ground";
				host.Get<IOrderRepository>().Save(order);
				Func<(Literal, Label, Mediachase.Web.Console.Controls.CalretecListView)> open = () =>
				{
					OrderCommandTests.Request("OrderGroupId=" + order.OrderLink.OrderGroupId + "&ShipmentId=" + shipment.ShipmentId);
					var (shown, method, listView) = (new Literal(), new Label(), ListView());
					Call(Module<ShipmentDetails>(("lblShipAddress", shown), ("lblShipMethod", method), ("MyListView", listView)), "Page_Load");
					return (shown, method, listView.CurrentListView);
				};

				var (addressText, methodText, rows) = open();
				Assert.StartsWith("1 Harbour Street, Leith", addressText.Text);
				Assert.Equal("Ground", methodText.Text);
				Assert.Equal(2, rows.Items.Count);

				var saved = host.Get<IOrderRepository>().Load<IPurchaseOrder>(order.OrderLink.OrderGroupId);
				((Shipment)saved.GetFirstShipment()).ShippingAddressId = null;
				host.Get<IOrderRepository>().Save(saved);
				Assert.Equal("&lt;no address&gt;", open().Item1.Text);
			});
		}
	}
}
