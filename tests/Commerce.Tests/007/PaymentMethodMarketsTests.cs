using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Commerce.Tests.Part010;
using Commerce.Tests.Part015;
using Mediachase.BusinessFoundation;
using Mediachase.Commerce;
using Mediachase.Commerce.Manager.Apps.Order.Payments.Tabs;
using Mediachase.Commerce.Markets;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Managers;
using Xunit;

namespace Commerce.Tests.Part007
{
	/// <summary>
	/// The payment method's markets tab: the enabled markets offered, the ones chosen saved as the method's markets
	/// on the database stand-in, replacing the earlier set.
	/// </summary>
	[Collection("ServiceLocator")]
	public class PaymentMethodMarketsTests
	{
		private static PaymentMethodEditMarkets Tab(Guid paymentMethodId)
		{
			var tab = new PaymentMethodEditMarkets { Page = new Page() };
			foreach (FieldInfo f in typeof(PaymentMethodEditMarkets).GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (typeof(Control).IsAssignableFrom(f.FieldType))
					f.SetValue(tab, Activator.CreateInstance(f.FieldType));
			// As the tab's markup binds its source list.
			var source = Field<ListBox>(tab, "lbSource");
			source.DataTextField = "MarketName";
			source.DataValueField = "MarketId";
			tab.LoadContext(new System.Collections.Hashtable { { "PaymentMethodDto", PaymentManager.GetPaymentMethod(paymentMethodId, true) } });
			tab.DataBind();
			return tab;
		}

		private static T Field<T>(object control, string name)
		{
			return (T)control.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(control);
		}

		[Fact]
		public void The_markets_chosen_on_the_tab_become_the_payment_methods_markets_and_a_disabled_market_is_not_offered()
		{
			Part012.WebsiteTests.SetApplicationPaths();
			HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/Apps/Shell/Pages/ContentFrame.aspx", "_a=Order&_v=PaymentMethod-Edit"), new HttpResponse(new StringWriter()));
			try
			{
				using (var host = new CommerceDatabaseHost("ReadWrite"))
				{
					string suffix = Guid.NewGuid().ToString("N").Substring(0, 6);
					string[] ids = { "A" + suffix, "B" + suffix, "C" + suffix };
					foreach (var id in ids)
					{
						var market = new MarketImpl(new MarketId(id)) { MarketName = "Market " + id, MarketDescription = String.Empty, IsEnabled = id != ids[2], DefaultCurrency = new Currency("USD"), DefaultLanguage = CultureInfo.GetCultureInfo("en") };
						market.CurrenciesCollection.Add(new Currency("USD"));
						host.Get<IMarketService>().CreateMarket(market);
					}
					var paymentMethodId = Guid.NewGuid();
					using (var connection = new System.Data.SqlClient.SqlConnection(DatabaseHost.ConnectionString))
					{
						connection.Open();
						var command = new System.Data.SqlClient.SqlCommand("insert into PaymentMethod (PaymentMethodId, Name, LanguageId, SystemKeyword, ClassName) values (@Id, 'Cash', 'en', @Keyword, 'Cash')", connection);
						command.Parameters.AddWithValue("@Id", paymentMethodId);
						command.Parameters.AddWithValue("@Keyword", "cash" + suffix);
						command.ExecuteNonQuery();
					}

					var tab = Tab(paymentMethodId);
					var selector = Field<ListToListSelector>(tab, "ltlSelector");
					Assert.NotNull(selector.Items.FindByValue(ids[0]));
					Assert.NotNull(selector.Items.FindByValue(ids[1]));
					Assert.Null(selector.Items.FindByValue(ids[2]));
					selector.Items.FindByValue(ids[0]).Selected = true;
					selector.Items.FindByValue(ids[1]).Selected = true;
					tab.SaveChanges(new System.Collections.Hashtable { { "PaymentMethodDto", PaymentManager.GetPaymentMethod(paymentMethodId, true) } });
					Assert.Equal(new[] { ids[0], ids[1] }, new PaymentMethod(PaymentManager.GetPaymentMethod(paymentMethodId, true).PaymentMethod[0]).MarketId.Select(m => m.Value).OrderBy(v => v));

					// The tab shows the saved markets as chosen; one taken back leaves the method.
					tab = Tab(paymentMethodId);
					selector = Field<ListToListSelector>(tab, "ltlSelector");
					Assert.Equal(new[] { ids[0], ids[1] }, selector.GetSelectedItems().Select(i => i.Value).OrderBy(v => v));
					selector.Items.FindByValue(ids[0]).Selected = false;
					tab.SaveChanges(new System.Collections.Hashtable { { "PaymentMethodDto", PaymentManager.GetPaymentMethod(paymentMethodId, true) } });
					Assert.Equal(new[] { ids[1] }, new PaymentMethod(PaymentManager.GetPaymentMethod(paymentMethodId, true).PaymentMethod[0]).MarketId.Select(m => m.Value));
				}
			}
			finally
			{
				HttpContext.Current = null;
			}
		}
	}
}
