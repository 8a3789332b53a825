using System;
using System.Collections;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.UI.WebControls;
using Commerce.Tests.Part010;
using Mediachase.Commerce;
using Mediachase.Commerce.Core.Features;
using Mediachase.Commerce.Manager.Core.Controls;
using Mediachase.Commerce.Manager.Market.Tabs;
using Mediachase.Commerce.Manager.Markets.CommandHandlers;
using Mediachase.Commerce.Markets;
using Mediachase.Web.Console.Controls;
using Xunit;

namespace Commerce.Tests.Part007
{
	/// <summary>
	/// Markets kept through the back office: the market edit tab saving a new and a changed market, and the
	/// delete command on the checked markets of the list, on the database stand-in.
	/// </summary>
	[Collection("ServiceLocator")]
	public class MarketTests : IDisposable
	{
		private readonly CommerceDatabaseHost _host = new CommerceDatabaseHost("ReadWrite");
		private readonly IMarketService _markets;

		public MarketTests()
		{
			try { _ = Mediachase.Commerce.Security.Configuration.SecurityConfigurationSection.Instance; } catch (NullReferenceException) { }
			HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/Apps/Shell/Pages/ContentFrame.aspx", "_a=Markets&_v=Market-Edit"), new HttpResponse(new StringWriter()));
			_markets = _host.Get<IMarketService>();
		}

		public void Dispose()
		{
			HttpContext.Current = null;
			_host.Dispose();
		}

		private static T Field<T>(object control, string name) where T : class
		{
			return (T)control.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(control);
		}

		/// <summary>The tab with the controls of its markup, filled as a user fills the form.</summary>
		private static MarketEditTab Tab(string id, string name, bool enabled, string[] countries, string[] currencies, string defaultCurrency)
		{
			var tab = new MarketEditTab();
			foreach (FieldInfo f in typeof(MarketEditTab).GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (!typeof(System.Web.UI.Control).IsAssignableFrom(f.FieldType))
					continue;
				var child = (System.Web.UI.Control)Activator.CreateInstance(f.FieldType);
				if (child is BooleanEditControl)
				{
					var list = new RadioButtonList();
					list.Items.Add("True");
					list.Items.Add("False");
					typeof(BooleanEditControl).GetField("MySelectList", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(child, list);
				}
				f.SetValue(tab, child);
			}
			Field<TextBox>(tab, "MarketID").Text = id;
			Field<TextBox>(tab, "MarketName").Text = name;
			Field<BooleanEditControl>(tab, "IsMarketActive").IsSelected = enabled;
			Field<BooleanEditControl>(tab, "IsPricesIncludeTax").IsSelected = false;
			Choose(Field<DualList>(tab, "CountryList"), countries);
			Choose(Field<DualList>(tab, "LanguageList"), new[] { "EN" });
			Choose(Field<DualList>(tab, "CurrencyList"), currencies);
			Field<DropDownList>(tab, "ddlLanguageList").Items.Add("EN");
			Field<DropDownList>(tab, "ddlCurrencyList").Items.Add(defaultCurrency);
			return tab;
		}

		private static void Choose(DualList list, string[] values)
		{
			list.RightDataSource = values.Select(v => new ListItem(v, v)).ToList();
			list.DataBind();
		}

		private static IDictionary Context(IMarket destination)
		{
			return new ListDictionary { { "MarketDest", destination == null ? new MarketImpl(new MarketId(String.Empty)) : new MarketImpl(destination) } };
		}

		private static string NewId()
		{
			return "M" + Guid.NewGuid().ToString("N").Substring(0, 6).ToUpperInvariant();
		}

		[Fact]
		public void The_edit_tab_creates_a_market_and_saves_its_changes()
		{
			string id = NewId();
			Tab(id, "Tab " + id, true, new[] { "SWE", "NOR" }, new[] { "SEK", "NOK" }, "SEK").SaveChanges(Context(null));

			IMarket market = _markets.GetMarket(new MarketId(id));
			Assert.Equal("Tab " + id, market.MarketName);
			Assert.True(market.IsEnabled);
			Assert.Equal(new[] { "NOR", "SWE" }, market.Countries.OrderBy(c => c));
			Assert.Equal(new[] { "NOK", "SEK" }, market.Currencies.Select(c => c.CurrencyCode).OrderBy(c => c));
			Assert.Equal("SEK", market.DefaultCurrency.CurrencyCode);

			// Disabled, one country and one currency fewer: the saved lists are exactly the chosen ones.
			Tab(id, "Sweden " + id, false, new[] { "SWE" }, new[] { "SEK" }, "SEK").SaveChanges(Context(market));
			market = _markets.GetMarket(new MarketId(id));
			Assert.Equal("Sweden " + id, market.MarketName);
			Assert.False(market.IsEnabled);
			Assert.Equal(new[] { "SWE" }, market.Countries);
			Assert.Equal(new[] { "SEK" }, market.Currencies.Select(c => c.CurrencyCode));
		}

		[Fact]
		public void A_new_market_may_take_neither_an_existing_id_nor_another_markets_name()
		{
			string id = NewId();
			Tab(id, "Taken " + id, true, new[] { "SWE" }, new[] { "SEK" }, "SEK").SaveChanges(Context(null));

			var again = Tab(id, "Other " + id, true, new[] { "SWE" }, new[] { "SEK" }, "SEK");
			var args = new ServerValidateEventArgs(id, true);
			again.MarketIDCheck(null, args);
			Assert.False(args.IsValid);

			var other = Tab(NewId(), " taken " + id.ToLowerInvariant() + " ", true, new[] { "SWE" }, new[] { "SEK" }, "SEK");
			args = new ServerValidateEventArgs("", true);
			other.MarketNameCheck(null, args);
			Assert.False(args.IsValid);

			// The market itself may keep its name.
			var same = Tab(id, "Taken " + id, true, new[] { "SWE" }, new[] { "SEK" }, "SEK");
			args = new ServerValidateEventArgs("", true);
			same.MarketNameCheck(null, args);
			Assert.True(args.IsValid);
		}

		private static void Delete(params string[][] keys)
		{
			typeof(MarketDeleteHandler).GetMethod("ProcessDeleteCommand", BindingFlags.Instance | BindingFlags.NonPublic)
				.Invoke(new MarketDeleteHandler(), new object[] { null, keys.Select(k => CalretecListView.MakePrimaryKeyIdString(k)).ToArray() });
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void Deleting_checked_markets_removes_those_no_cart_or_order_is_in_but_never_with_the_default_market_among_them(bool serializedCarts)
		{
			// On, as the back office starts, carts are found through the cart search service; off, through the order search.
			if (serializedCarts)
				Assert.Equal(FeatureState.Enabled, _host.Get<IFeatureSwitch>().GetFeatureState("SerializedCarts"));
			else
				_host.Get<IFeatureSwitch>().DisableFeature("SerializedCarts");
			string first = NewId(), second = NewId();
			Tab(first, "First " + first, true, new[] { "SWE" }, new[] { "SEK" }, "SEK").SaveChanges(Context(null));
			Tab(second, "Second " + second, true, new[] { "SWE" }, new[] { "SEK" }, "SEK").SaveChanges(Context(null));

			var refused = Assert.Throws<TargetInvocationException>(() => Delete(new[] { first, "First" }, new[] { "default", "Default" }));
			Assert.Equal("Cannot delete DEFAULT market.", refused.InnerException.Message);
			Assert.NotNull(_markets.GetMarket(new MarketId(first)));

			// A market that a cart is in stays; the others checked with it go.
			var repository = _host.Get<EPiServer.Commerce.Order.IOrderRepository>();
			var cart = repository.Create<EPiServer.Commerce.Order.ICart>(Guid.NewGuid(), "Default");
			cart.MarketId = new MarketId(second);
			repository.Save(cart);
			Delete(new[] { first, "First" }, new[] { second, "Second" });
			Assert.Null(_markets.GetMarket(new MarketId(first)));
			Assert.NotNull(_markets.GetMarket(new MarketId(second)));

			repository.Delete(cart.OrderLink);
			Delete(new[] { second, "Second" });
			Assert.Null(_markets.GetMarket(new MarketId(second)));
		}
	}
}
