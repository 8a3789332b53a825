using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using System.Web.UI;
using Commerce.Tests.Part010;
using Commerce.Tests.Part015;
using Mediachase.Commerce.Manager.Core;
using Mediachase.Commerce.Manager.Core.Controls;
using Mediachase.Commerce.Orders.Dto;
using Mediachase.Commerce.Orders.ImportExport;
using Mediachase.MetaDataPlus.Configurator;
using Mediachase.Web.Console.Interfaces;
using Xunit;
using static Commerce.Tests.Part007.OrderCommandTests;

namespace Commerce.Tests.Part007
{
	/// <summary>
	/// The order admin data's edit pages, run as the shell runs them (their load, then their save button's event with
	/// their tabs saving into the edited object), on rows in the database stand-in.
	/// </summary>
	[Collection("ServiceLocator")]
	public class OrderAdminEditTests
	{
		private const BindingFlags Members = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

		/// <summary>The page of the current request, as the shell builds it.</summary>
		private static Page CurrentPage()
		{
			var page = new Page();
			typeof(Page).GetField("_context", Members).SetValue(page, HttpContext.Current);
			typeof(Page).GetField("_request", Members).SetValue(page, HttpContext.Current.Request);
			return page;
		}

		private static object Call(object control, string method)
		{
			try
			{
				return control.GetType().GetMethod(method, Members).Invoke(control, method == "OnInit" ? new object[] { EventArgs.Empty } : new object[] { null, EventArgs.Empty });
			}
			catch (TargetInvocationException e)
			{
				throw e.InnerException;
			}
		}

		private static object Scalar(string sql, object id)
		{
			using (var connection = new SqlConnection(DatabaseHost.ConnectionString))
			{
				connection.Open();
				var command = new SqlCommand(sql, connection);
				command.Parameters.AddWithValue("@Id", id);
				return command.ExecuteScalar();
			}
		}

		/// <summary>
		/// The tab of a jurisdiction group's edit view (the tree has none; the view's configuration adds it): it is given
		/// the group the page loaded and writes its name and code into the group the page saves.
		/// </summary>
		private class GroupTab : Control, IAdminTabControl, IAdminContextControl
		{
			public JurisdictionDto Loaded;
			public string Name;

			public void LoadContext(IDictionary context)
			{
				Loaded = (JurisdictionDto)context["JurisdictionDto"];
			}

			public void SaveChanges(IDictionary context)
			{
				var row = ((JurisdictionDto)context["JurisdictionDto"]).JurisdictionGroup[0];
				row["DisplayName"] = Name;
				row["Code"] = Name.ToUpperInvariant();
			}
		}

		/// <summary>
		/// A jurisdiction group opened in its edit page (which checks the edit permission and keeps the group in the
		/// session) is changed by the view's tab and saved by the page's save button.
		/// </summary>
		[Fact]
		public void Jurisdiction_group_is_edited_through_its_edit_page()
		{
			using (var host = new CommerceDatabaseHost())
			{
				var permissions = host.Get<Mediachase.Commerce.Permissions>().Order;
				host.Get<EPiServer.DataAbstraction.PermissionRepository>().SavePermissionsAsync(permissions.ShippingJurEdit,
					new[] { new EPiServer.Security.SecurityEntity("Administrators", EPiServer.Security.SecurityEntityType.Role) }).Wait();
				var suffix = Guid.NewGuid().ToString("N").Substring(0, 8);
				var id = Convert.ToInt32(Scalar("insert into JurisdictionGroup (DisplayName, JurisdictionType, Code) values (@Id, 2, @Id); select scope_identity()", "West" + suffix));

				Request("_a=Order&_v=JurisdictionGroup-Edit&type=ShippingJurisdiction&jid=" + id);
				var page = CurrentPage();
				var tab = new GroupTab { Name = "Pacific" + suffix };
				var edit = new Mediachase.Commerce.Manager.Order.JurisdictionGroupEdit { Page = page };
				typeof(Mediachase.Commerce.Manager.Order.JurisdictionGroupEdit).GetField("ViewControl", Members).SetValue(edit, new EditViewControl());
				typeof(Mediachase.Commerce.Manager.Order.JurisdictionGroupEdit).GetField("EditSaveControl", Members).SetValue(edit, new SaveControl());
				((Control)typeof(Mediachase.Commerce.Manager.Order.JurisdictionGroupEdit).GetField("ViewControl", Members).GetValue(edit)).Controls.Add(tab);
				Call(edit, "OnInit");
				Call(edit, "Page_Load");
				Assert.Equal("West" + suffix, tab.Loaded.JurisdictionGroup[0]["DisplayName"]);

				page.Validate();
				Assert.True(((SaveControl)typeof(Mediachase.Commerce.Manager.Order.JurisdictionGroupEdit).GetField("EditSaveControl", Members).GetValue(edit)).Save());

				Assert.Equal("Pacific" + suffix, Scalar("select DisplayName from JurisdictionGroup where JurisdictionGroupId = @Id", id));
				Assert.Equal("PACIFIC" + suffix.ToUpperInvariant(), Scalar("select Code from JurisdictionGroup where JurisdictionGroupId = @Id", id));
				Assert.Equal("Pacific" + suffix, Mediachase.Commerce.Orders.Managers.JurisdictionManager.GetJurisdictionGroup(id).JurisdictionGroup[0]["DisplayName"]);
				Assert.Null(HttpContext.Current.Session["CALRETEC.JurisdictionGroupDto.Edit"]);
			}
		}

		/// <summary>
		/// The tax export tab's export button writes the taxes to a CSV file in the tax export folder (whose files the
		/// tab lists); the file, imported once the tax is deleted, brings the tax back.
		/// </summary>
		[Fact]
		public void Taxes_are_exported_by_the_export_tab_and_imported_back()
		{
			Part012.WebsiteTests.SetApplicationPaths();
			using (new CommerceDatabaseHost())
			{
				var suffix = Guid.NewGuid().ToString("N").Substring(0, 8);
				var header = "JurisdictionName,StateProvinceCode,CountryCode,ZipPostalCodeStart,ZipPostalCodeEnd,City,District,County,GeoCode,JurisdictionCode," +
					"JurisdictionGroupName,JurisdictionGroupCode,TaxNativeName,TaxName,SortOrder,LanguageCode,TaxCategory,Percentage,EffectiveDate,TaxType";
				var row = "Bergen,,NOR,5003,5099,Bergen,null,Vestland,null,BGO" + suffix + ",Norway,NO" + suffix + ",MVA,NO" + suffix + ",1,en,General,25,2026-01-01 00:00:00,SalesTax";
				var file = Path.GetTempFileName();
				File.WriteAllLines(file, new[] { header, row });
				new TaxImportExport().Import(file);

				// (A request of a web server, which maps the application's paths into its folder.)
				HttpContext.Current = new HttpContext(new System.Web.Hosting.SimpleWorkerRequest("Apps/Shell/Pages/ContentFrame.aspx", "_a=Order&_v=Taxes-Export", new StringWriter()));
				var tab = new Mediachase.Commerce.Manager.Order.Tabs.TaxExportTab { Page = CurrentPage() };
				foreach (var field in typeof(Mediachase.Commerce.Manager.Order.Tabs.TaxExportTab).GetFields(Members | BindingFlags.DeclaredOnly))
					if (typeof(Control).IsAssignableFrom(field.FieldType))
						field.SetValue(tab, Activator.CreateInstance(field.FieldType));
				Call(tab, "OnInit");
				var progress = (Mediachase.Commerce.Manager.Apps.Core.Controls.ProgressControl)typeof(Mediachase.Commerce.Manager.Order.Tabs.TaxExportTab).GetField("ProgressControl1", Members).GetValue(tab);
				var done = new ManualResetEvent(false);
				progress.ProgressCompleted += data => done.Set();
				Call(tab, "btnExport_Click");
				Assert.True(done.WaitOne(TimeSpan.FromMinutes(1)));
				Assert.Contains(progress.Messages, m => m.EndsWith(": Finished."));

				var folder = HttpContext.Current.Server.MapPath("~/App_Data/Import/taxexport/");
				var exported = Directory.GetFiles(folder, "TaxExport_*.csv").Single();
				Assert.Equal(new[] { header, row }, File.ReadAllLines(exported).Where(line => line == header || line.Contains(suffix)));

				Scalar("delete from Tax where Name = @Id", "NO" + suffix);
				Assert.Equal(0, Convert.ToInt32(Scalar("select count(*) from TaxValue v join Tax t on t.TaxId = v.TaxId where t.Name = @Id", "NO" + suffix)));
				new TaxImportExport().Import(exported);
				Assert.Equal(1, Convert.ToInt32(Scalar("select count(*) from TaxValue v join Tax t on t.TaxId = v.TaxId where t.Name = @Id and v.Percentage = 25", "NO" + suffix)));
			}
		}

		/// <summary>
		/// In the back office (xsp4), a shipping method with its shipping option (the provider) and a payment method are
		/// added through their edit views, then opened there again and changed.
		/// </summary>
		[Fact]
		public void Shipping_and_payment_methods_are_added_and_edited_in_their_edit_views()
		{
			using (var site = new BackOfficeSiteTests())
			{
				var suffix = Guid.NewGuid().ToString("N").Substring(0, 8);
				const string shipping = "Apps/Shell/Pages/episerverdefault.aspx?_a=Order&_v=ShippingMethod-Edit";
				site.LogInAsAdministrator(shipping);
				Assert.Equal(HttpStatusCode.Found, PostBack(site, shipping, "View$MethodName", "Courier" + suffix, "View$DisplayName", "Courier",
					"View$LanguageId", "en", "View$Currency", "USD", "View$BasePrice", "4.5", "View$IsActive", "on", "View$Ordering", "2",
					"View$OptionName", "Flat" + suffix, "View$OptionClassName", "FlatRate", "View$EditSaveControl$SaveButton", "OK").StatusCode);
				var methodId = (Guid)Scalar("select ShippingMethodId from ShippingMethod where Name = @Id", "Courier" + suffix);
				Assert.Equal("Flat" + suffix, Scalar("select o.Name from ShippingOption o join ShippingMethod m on m.ShippingOptionId = o.ShippingOptionId where m.ShippingMethodId = @Id", methodId));

				string edit = shipping + "&ShippingMethodId=" + methodId;
				Func<string> price = () => Regex.Match(site.Client.GetAsync(edit).Result.Content.ReadAsStringAsync().Result, "value=\"([^\"]*)\" name=\"View\\$BasePrice\"").Groups[1].Value;
				Assert.Contains("value=\"Flat" + suffix + "\"", site.Client.GetAsync(edit).Result.Content.ReadAsStringAsync().Result);
				// The form shows the price with two places, as the methods list does, and a price of more places with them: saved
				// unchanged, it keeps its price; a price that is no number is refused.
				Assert.Equal("4.50", price());
				foreach (var post in new[] { ("9.125", HttpStatusCode.Found), (null, HttpStatusCode.Found), ("nine", HttpStatusCode.OK) })
					Assert.Equal(post.Item2, PostBack(site, edit, "View$MethodName", "Courier" + suffix, "View$DisplayName", "Express",
						"View$LanguageId", "en", "View$Currency", "USD", "View$BasePrice", post.Item1 ?? price(), "View$Ordering", "2",
						"View$OptionName", "Weight" + suffix, "View$OptionClassName", "FlatRate", "View$EditSaveControl$SaveButton", "OK").StatusCode);
				Assert.Equal(9.125m, Convert.ToDecimal(Scalar("select BasePrice from ShippingMethod where ShippingMethodId = @Id", methodId)));
				Assert.False(Convert.ToBoolean(Scalar("select IsActive from ShippingMethod where ShippingMethodId = @Id", methodId)));
				Assert.Equal("Weight" + suffix, Scalar("select o.Name from ShippingOption o join ShippingMethod m on m.ShippingOptionId = o.ShippingOptionId where m.ShippingMethodId = @Id", methodId));

				const string payment = "Apps/Shell/Pages/episerverdefault.aspx?_a=Order&_v=PaymentMethod-Edit";
				Assert.Equal(HttpStatusCode.Found, PostBack(site, payment, "View$PaymentName", "Invoice" + suffix, "View$SystemKeyword", "invoice" + suffix,
					"View$LanguageId", "en", "View$ClassName", "Invoice", "View$IsActive", "on", "View$Ordering", "1", "View$EditSaveControl$SaveButton", "OK").StatusCode);
				var paymentId = (Guid)Scalar("select PaymentMethodId from PaymentMethod where SystemKeyword = @Id", "invoice" + suffix);
				edit = payment + "&PaymentMethodId=" + paymentId;
				Assert.Contains("value=\"Invoice" + suffix + "\"", site.Client.GetAsync(edit).Result.Content.ReadAsStringAsync().Result);
				Assert.Equal(HttpStatusCode.Found, PostBack(site, edit, "View$PaymentName", "Bill" + suffix, "View$SystemKeyword", "invoice" + suffix,
					"View$LanguageId", "en", "View$ClassName", "Invoice", "View$IsActive", "on", "View$IsDefault", "on", "View$Ordering", "3", "View$EditSaveControl$SaveButton", "OK").StatusCode);
				Assert.Equal("Bill" + suffix, Scalar("select Name from PaymentMethod where PaymentMethodId = @Id", paymentId));
				Assert.Equal(3, Convert.ToInt32(Scalar("select Ordering from PaymentMethod where PaymentMethodId = @Id", paymentId)));
			}
		}

		/// <summary>
		/// An order meta field opened by its id in the order meta field page is added to the purchase order meta class
		/// by the editor's save, once.
		/// </summary>
		[Fact]
		public void Existing_order_meta_field_is_added_to_a_meta_class_through_its_edit_page()
		{
			using (new CommerceDatabaseHost("ReadWrite"))
			{
				var context = Mediachase.Commerce.Orders.OrderContext.MetaDataContext;
				var order = MetaClass.Load(context, "PurchaseOrder");
				var field = MetaField.Create(context, order.Namespace, "Gift" + Guid.NewGuid().ToString("N").Substring(0, 8), "Gift", "",
					MetaDataType.ShortString, 32, true, false, false, false);
				for (int save = 0; save < 2; save++)
				{
					HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/Apps/Shell/Pages/ContentFrame.aspx",
						"_a=Order&_v=MetaField-Edit&id=" + field.Id + "&class=" + order.Id), new HttpResponse(new StringWriter()));
					var page = new Mediachase.Commerce.Manager.Order.MetaFieldEdit();
					var editor = new Mediachase.Commerce.Manager.Core.MetaData.Admin.MetaFieldEditControl();
					typeof(Mediachase.Commerce.Manager.Order.MetaFieldEdit).GetField("MetaFieldEditControl1", Members).SetValue(page, editor);
					Call(page, "OnInit");
					Call(editor, "SaveButton_Click");
				}

				Assert.Single(MetaClass.Load(context, "PurchaseOrder").MetaFields, f => f.Name == field.Name);
			}
		}

		/// <summary>Gets the page and posts its form back with its hidden fields and the given names and values.</summary>
		private static HttpResponseMessage PostBack(BackOfficeSiteTests site, string url, params string[] values)
		{
			var fields = new List<KeyValuePair<string, string>>();
			foreach (Match hidden in Regex.Matches(site.Client.GetAsync(url).Result.Content.ReadAsStringAsync().Result, "<input[^>]*type=\"hidden\"[^>]*name=\"([^\"]+)\"[^>]*value=\"([^\"]*)\""))
				fields.Add(new KeyValuePair<string, string>(hidden.Groups[1].Value, WebUtility.HtmlDecode(hidden.Groups[2].Value)));
			for (int i = 0; i < values.Length; i += 2)
				fields.Add(new KeyValuePair<string, string>(values[i], values[i + 1]));
			return site.Client.PostAsync(url, new FormUrlEncodedContent(fields)).Result;
		}
	}
}
