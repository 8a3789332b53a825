using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Web;
using Commerce.Tests.Part010;
using Commerce.Tests.Part015;
using Mediachase.BusinessFoundation;
using Mediachase.BusinessFoundation.Data;
using Mediachase.Commerce.Orders.Dto;
using Mediachase.Commerce.Orders.ImportExport;
using Mediachase.Commerce.Orders.Managers;
using Xunit;

namespace Commerce.Tests.Part007
{
	/// <summary>
	/// The order admin lists' delete commands, created by type name and invoked with the list's selection as
	/// 008's command handling passes it, on data in the database stand-in.
	/// </summary>
	[Collection("ServiceLocator")]
	public class OrderAdminDataHandlerTests
	{
		private static int InsertTax(string name)
		{
			using (var connection = new SqlConnection(DatabaseHost.ConnectionString))
			{
				connection.Open();
				var command = new SqlCommand(
					"insert into Tax (TaxType, Name, SortOrder) values (0, @Name, 1); declare @t int; set @t = scope_identity(); " +
					"insert into TaxLanguage (DisplayName, LanguageCode, TaxId) values (@Name, 'en', @t); select @t", connection);
				command.Parameters.AddWithValue("@Name", name);
				return Convert.ToInt32(command.ExecuteScalar());
			}
		}

		[Fact]
		public void The_selected_tax_is_deleted_and_the_other_kept()
		{
			using (new CommerceDatabaseHost())
			{
				var suffix = Guid.NewGuid().ToString("N").Substring(0, 8);
				var deleted = InsertTax("VAT" + suffix);
				var kept = InsertTax("GST" + suffix);
				try { _ = Mediachase.Commerce.Security.Configuration.SecurityConfigurationSection.Instance; } catch (NullReferenceException) { }
				HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/Apps/Shell/Pages/ContentFrame.aspx", "_a=Order&_v=Taxes-List"), new HttpResponse(new StringWriter()));

				var handler = (ICommand)AssemblyUtil.LoadObject("Mediachase.Commerce.Manager.Order.CommandHandlers.TaxDeleteHandler, Mediachase.Commerce.Manager");
				handler.Invoke(null, new CommandParameters("cmd", new Dictionary<string, string> { { "GridId", "lv" }, { "GridSelectedItems", deleted + ";" } }));

				Assert.Equal(0, TaxManager.GetTax(deleted).Tax.Count);
				Assert.Equal("GST" + suffix, TaxManager.GetTax(kept).Tables["Tax"].Rows[0]["Name"]);
			}
		}

		/// <summary>
		/// Taxes of a CSV file (a tax of one jurisdiction group with two jurisdictions) are imported, exported to the
		/// same rows, and imported back from the export once deleted.
		/// </summary>
		[Fact]
		public void Taxes_are_exported_to_csv_and_imported_back()
		{
			using (new CommerceDatabaseHost())
			{
				var suffix = Guid.NewGuid().ToString("N").Substring(0, 8);
				var rows = new[]
				{
					"Seattle,WA,USA,98101,98199,Seattle,null,King,null,SEA" + suffix + ",Washington,WA" + suffix + ",\"Sales tax, WA\",WA" + suffix + ",1,en,General,6.5,2026-01-01 00:00:00,SalesTax",
					"Tacoma,WA,USA,98401,98499,Tacoma,null,Pierce,null,TAC" + suffix + ",Washington,WA" + suffix + ",\"Sales tax, WA\",WA" + suffix + ",1,en,General,6.5,2026-01-01 00:00:00,SalesTax"
				};
				var header = "JurisdictionName,StateProvinceCode,CountryCode,ZipPostalCodeStart,ZipPostalCodeEnd,City,District,County,GeoCode,JurisdictionCode," +
					"JurisdictionGroupName,JurisdictionGroupCode,TaxNativeName,TaxName,SortOrder,LanguageCode,TaxCategory,Percentage,EffectiveDate,TaxType";
				var file = Path.GetTempFileName();
				File.WriteAllLines(file, new[] { header }.Concat(rows));
				new TaxImportExport().Import(file);

				var exported = Path.GetTempFileName();
				new TaxImportExport().Export(exported);
				var lines = File.ReadAllLines(exported);
				Assert.Equal(header, lines[0]);
				Assert.Equal(rows, lines.Where(line => line.Contains(suffix)).ToArray());

				Assert.Equal(1, Scalar("delete from Tax where Name = @Name", "WA" + suffix, false));
				Assert.Equal(0, Scalar("select count(*) from TaxValue v join Tax t on t.TaxId = v.TaxId where t.Name = @Name", "WA" + suffix));
				new TaxImportExport().Import(exported);
				Assert.Equal(1, Scalar("select count(*) from TaxValue v join Tax t on t.TaxId = v.TaxId where t.Name = @Name and v.Percentage = 6.5", "WA" + suffix));
				Assert.Equal(2, Scalar("select count(*) from JurisdictionRelation r join JurisdictionGroup g on g.JurisdictionGroupId = r.JurisdictionGroupId where g.Code = @Name", "WA" + suffix));
				Assert.Equal(rows, File.ReadAllLines(file).Skip(1).ToArray());
			}
		}

		/// <summary>
		/// A return reason is added and then changed through its edit tab, saved as the edit page saves the tab's
		/// data, and deleted by the list's delete command.
		/// </summary>
		[Fact]
		public void Return_reason_is_added_edited_and_deleted()
		{
			using (new CommerceDatabaseHost())
			{
				var text = "Damaged" + Guid.NewGuid().ToString("N").Substring(0, 8);
				var tab = new Mediachase.Commerce.Manager.Order.Tabs.ReturnReasonEditTab();
				var name = new System.Web.UI.WebControls.TextBox { Text = text };
				var sortOrder = new System.Web.UI.WebControls.TextBox { Text = "3" };
				var choice = new System.Web.UI.WebControls.RadioButtonList();
				choice.Items.Add("True");
				choice.Items.Add("False");
				choice.SelectedValue = "False";
				var visible = new Mediachase.Commerce.Manager.Core.Controls.BooleanEditControl();
				Field(visible, "MySelectList", choice);
				Field(tab, "tbReturnReason", name);
				Field(tab, "SortOrder", sortOrder);
				Field(tab, "IsVisible", visible);

				var dto = new ReturnReasonsDto { EnforceConstraints = false };
				tab.SaveChanges(new System.Collections.Hashtable { { "ReturnReasonsDto", dto } });
				dto.EnforceConstraints = true;
				ReturnReasonsManager.SaveReturnReason(dto);
				var added = ReturnReasonsManager.GetReturnReasonByName(text).ReturnReasonDictionary.Single();
				Assert.Equal(3, added.Ordering);
				Assert.False(added.Visible);

				var id = added.ReturnReasonId;
				dto = ReturnReasonsManager.GetReturnReasonById(id);
				name.Text = text + "!";
				sortOrder.Text = "5";
				tab.SaveChanges(new System.Collections.Hashtable { { "ReturnReasonsDto", dto } });
				ReturnReasonsManager.SaveReturnReason(dto);
				var changed = ReturnReasonsManager.GetReturnReasonById(id).ReturnReasonDictionary.Single();
				Assert.Equal(text + "!", changed.ReturnReasonText);
				Assert.Equal(5, changed.Ordering);

				try { _ = Mediachase.Commerce.Security.Configuration.SecurityConfigurationSection.Instance; } catch (NullReferenceException) { }
				HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/Apps/Shell/Pages/ContentFrame.aspx", "_a=Order&_v=ReturnReasons-List"), new HttpResponse(new StringWriter()));
				var handler = (ICommand)AssemblyUtil.LoadObject("Mediachase.Commerce.Manager.Order.CommandHandlers.ReturnReasonDeleteHandler, Mediachase.Commerce.Manager");
				handler.Invoke(null, new CommandParameters("cmd", new Dictionary<string, string> { { "GridId", "lv" }, { "GridSelectedItems", id + ";" } }));
				Assert.Equal(0, ReturnReasonsManager.GetReturnReasonById(id).ReturnReasonDictionary.Count);
			}
		}

		private static void Field(object control, string name, object value)
		{
			control.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(control, value);
		}

		private static int Scalar(string sql, string name, bool query = true)
		{
			using (var connection = new SqlConnection(DatabaseHost.ConnectionString))
			{
				connection.Open();
				var command = new SqlCommand(sql, connection);
				command.Parameters.AddWithValue("@Name", name);
				return query ? Convert.ToInt32(command.ExecuteScalar()) : command.ExecuteNonQuery();
			}
		}
	}
}
