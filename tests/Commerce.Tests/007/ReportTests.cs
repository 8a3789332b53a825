using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Web;
using System.Web.UI.WebControls;
using Commerce.Tests.Part010;
using Commerce.Tests.Part015;
using Mediachase.Commerce.Manager.Apps.Reporting;
using Mediachase.Commerce.Manager.Core.Controls;
using Xunit;

namespace Commerce.Tests.Part007
{
	/// <summary>
	/// The back office's reports, bound as their controls bind them, over purchase orders made on the database
	/// stand-in in 2001 over three days and two currencies, the last order late on the last day of the range.
	/// </summary>
	[Collection("ServiceLocator")]
	public class ReportTests : IDisposable
	{
		private readonly CommerceDatabaseHost _host = new CommerceDatabaseHost("ReadWrite");
		private readonly string _market = "R" + Guid.NewGuid().ToString("N").Substring(0, 6);
		private readonly Guid _anna = Guid.NewGuid();
		private readonly Guid _bob = Guid.NewGuid();

		public ReportTests()
		{
			// Under Mono a config section first read after System.Web has started its configuration
			// comes back broken, so the commerce security section that start-up reads is read first.
			try { _ = Mediachase.Commerce.Security.Configuration.SecurityConfigurationSection.Instance; } catch (NullReferenceException) { }
			Part012.WebsiteTests.SetApplicationPaths();
			HttpContext.Current = new HttpContext(new System.Web.Hosting.SimpleWorkerRequest("Apps/Reporting/Report.aspx", "", new StringWriter()));
			AddOrder(_anna, "Anna", "USD", new DateTime(2001, 3, 10, 11, 0, 0), 100m, "SKU-A", 2m, "Ground", 5m);
			AddOrder(_anna, "Anna", "EUR", new DateTime(2001, 3, 11, 12, 0, 0), 50m, "SKU-B", 1m, "Air", 8m);
			AddOrder(_bob, "Bob", "USD", new DateTime(2001, 3, 11, 13, 0, 0), 30m, "SKU-A", 1m, "Ground", 5m);
			AddOrder(_bob, "Bob", "USD", new DateTime(2001, 3, 12, 18, 0, 0), 20m, "SKU-B", 3m, "Ground", 4m);
		}

		public void Dispose()
		{
			HttpContext.Current = null;
			_host.Dispose();
		}

		private void AddOrder(Guid customer, string name, string currency, DateTime localTime, decimal total, string code, decimal quantity, string shippingMethod, decimal shipping)
		{
			using (var connection = new SqlConnection(DatabaseHost.ConnectionString))
			{
				connection.Open();
				var command = new SqlCommand("INSERT INTO [OrderGroup] ([MetaClassId], [CustomerId], [CustomerName], [BillingCurrency], [MarketId], [Total], [SubTotal], [ShippingTotal], [Created]) " +
					"VALUES (0, @customer, @name, @currency, @market, @total, @subTotal, @shipping, @created); SELECT CAST(SCOPE_IDENTITY() AS int)", connection);
				command.Parameters.AddWithValue("@customer", customer);
				command.Parameters.AddWithValue("@name", name);
				command.Parameters.AddWithValue("@currency", currency);
				command.Parameters.AddWithValue("@market", _market);
				command.Parameters.AddWithValue("@total", total);
				command.Parameters.AddWithValue("@subTotal", total - shipping);
				command.Parameters.AddWithValue("@shipping", shipping);
				command.Parameters.AddWithValue("@created", localTime.ToUniversalTime());
				int id = Convert.ToInt32(command.ExecuteScalar());
				command = new SqlCommand("INSERT INTO [OrderGroup_PurchaseOrder] ([ObjectId]) VALUES (@id); " +
					"INSERT INTO [LineItem] ([OrderFormId], [OrderGroupId], [CatalogEntryId], [DisplayName], [Quantity], [ExtendedPrice]) VALUES (0, @id, @code, @code, @quantity, @price); " +
					"INSERT INTO [Shipment] ([OrderFormId], [OrderGroupId], [ShippingMethodName], [ShippingSubTotal]) VALUES (0, @id, @method, @shipping)", connection);
				command.Parameters.AddWithValue("@id", id);
				command.Parameters.AddWithValue("@code", code);
				command.Parameters.AddWithValue("@quantity", quantity);
				command.Parameters.AddWithValue("@price", total - shipping);
				command.Parameters.AddWithValue("@method", shippingMethod);
				command.Parameters.AddWithValue("@shipping", shipping);
				command.ExecuteNonQuery();
			}
		}

		private static void Set(object control, string field, object value)
		{
			control.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(control, value);
		}

		private static DropDownList List(string value)
		{
			var list = new DropDownList();
			list.Items.Add(new ListItem(value, value));
			list.SelectedValue = value;
			return list;
		}

		/// <summary>Fills the report control's filter as a user would and binds it; returns the table the viewer shows.</summary>
		private DataTable Bind(object report, string groupBy, string currency = "")
		{
			Set(report, "StartDate", new CalendarDatePicker { Value = new DateTime(2001, 3, 10) });
			Set(report, "EndDate", new CalendarDatePicker { Value = new DateTime(2001, 3, 12) });
			Set(report, "GroupBy", List(groupBy));
			if (report.GetType().GetField("MarketFilter", BindingFlags.Instance | BindingFlags.NonPublic) != null)
			{
				Set(report, "MarketFilter", List(_market));
				Set(report, "CurrencyFilter", List(currency));
			}
			// The page that hosts the report; built without its constructor, which reads the web configuration.
			var page = report as System.Web.UI.Page ?? (System.Web.UI.Page)FormatterServices.GetUninitializedObject(typeof(System.Web.UI.Page));
			typeof(System.Web.UI.Page).GetField("_context", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(page, HttpContext.Current);
			typeof(System.Web.UI.Page).GetField("_request", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(page, HttpContext.Current.Request);
			if (report is System.Web.UI.UserControl)
				((System.Web.UI.Control)report).Page = page;
			// Where the markup of the control stands, as loading it sets; its report definitions are beside it.
			((System.Web.UI.TemplateControl)report).AppRelativeVirtualPath = "/Apps/Reporting/" + report.GetType().Name + ".ascx";
			var viewer = new Microsoft.Reporting.WebForms.ReportViewer();
			Set(report, "MyReportViewer", viewer);
			report.GetType().GetMethod("BindReport", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(report, null);
			return (DataTable)viewer.LocalReport.DataSources.Single().Value;
		}

		private static string[] Rows(DataTable table, params string[] columns)
		{
			return table.Rows.Cast<DataRow>().Select(r => String.Join("|", columns.Select(c => r[c] is decimal ? ((decimal)r[c]).ToString("0.##", System.Globalization.CultureInfo.InvariantCulture) : Convert.ToString(r[c])))).ToArray();
		}

		[Fact]
		public void Sales_are_totalled_by_day_and_currency_through_the_last_day_of_the_range()
		{
			var table = Bind(new SalesReport(), "Day");
			Assert.Equal(new[] { "2001-03-10|USD|1|100", "2001-03-11|EUR|1|50", "2001-03-11|USD|1|30", "2001-03-12|USD|1|20" },
				Rows(table, "Period", "CurrencyCode", "NumberOfOrders", "Total"));

			table = Bind(new SalesReport(), "Month", "USD");
			Assert.Equal(new[] { "2001-03|USD|3|150|14" }, Rows(table, "Period", "CurrencyCode", "NumberOfOrders", "Total", "ShippingTotal"));
		}

		[Fact]
		public void Best_sellers_are_ranked_by_quantity_in_each_period()
		{
			var table = Bind(new BestSellersReport(), "Year", "USD");
			Assert.Equal(new[] { "2001|SKU-A|3|2", "2001|SKU-B|3|1" }, Rows(table, "Period", "Code", "Quantity", "NumberOfOrders"));
		}

		[Fact]
		public void Shipping_is_totalled_by_method()
		{
			var table = Bind(FormatterServices.GetUninitializedObject(typeof(ShippingReport)), "Month");
			Assert.Equal(new[] { "2001-03|Air|EUR|1|8", "2001-03|Ground|USD|3|14" }, Rows(table, "Period", "ShippingMethodName", "CurrencyCode", "NumberOfShipments", "ShippingTotal"));
		}

		[Fact]
		public void Orders_per_customer_count_the_last_day_of_the_range()
		{
			var table = Bind(new CustomerNumOrdersReport(), "Month");
			var rows = table.Rows.Cast<DataRow>().Where(r => new[] { _anna, _bob }.Contains(new Guid(Convert.ToString(r["CustomerId"]))));
			Assert.Equal(new[] { "Anna|2", "Bob|2" }, rows.Select(r => r["CustomerName"] + "|" + r["NumberOfOrders"]).OrderBy(s => s));
		}

		[Fact]
		public void New_accounts_are_counted_by_the_day_their_contact_was_created()
		{
			// Contacts made by other tests in the range count too, so the report is read before and after.
			var before = Rows(Bind(new NewAccountsReport(), "Day"), "Period", "NewAccounts").ToDictionary(r => r.Split('|')[0], r => int.Parse(r.Split('|')[1]));
			foreach (var created in new[] { new DateTime(2001, 3, 10, 9, 0, 0), new DateTime(2001, 3, 12, 23, 0, 0), new DateTime(2001, 3, 12, 8, 0, 0) })
			{
				var contact = Mediachase.Commerce.Customers.CustomerContact.CreateInstance();
				contact.LastName = "N" + Guid.NewGuid().ToString("N");
				contact.SaveChanges();
				using (var connection = new SqlConnection(DatabaseHost.ConnectionString))
				{
					connection.Open();
					var command = new SqlCommand("UPDATE [cls_Contact] SET [Created] = @created WHERE [LastName] = @name", connection);
					command.Parameters.AddWithValue("@created", created.ToUniversalTime());
					command.Parameters.AddWithValue("@name", contact.LastName);
					Assert.Equal(1, command.ExecuteNonQuery());
				}
			}
			var after = Rows(Bind(new NewAccountsReport(), "Day"), "Period", "NewAccounts").Select(r => r.Split('|'));
			Assert.Equal(new[] { "2001-03-10|1", "2001-03-12|2" }, after.Select(r => r[0] + "|" + (int.Parse(r[1]) - (before.ContainsKey(r[0]) ? before[r[0]] : 0))).Where(r => !r.EndsWith("|0")));
		}
	}
}
