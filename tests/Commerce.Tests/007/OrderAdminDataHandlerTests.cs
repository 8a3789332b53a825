using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Web;
using Commerce.Tests.Part010;
using Commerce.Tests.Part015;
using Mediachase.BusinessFoundation;
using Mediachase.BusinessFoundation.Data;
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
	}
}
