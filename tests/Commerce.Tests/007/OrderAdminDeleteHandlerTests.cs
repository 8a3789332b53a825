using System;
using System.Data.SqlClient;
using Commerce.Tests.Part010;
using Commerce.Tests.Part015;
using Xunit;
using static Commerce.Tests.Part007.OrderCommandTests;

namespace Commerce.Tests.Part007
{
	/// <summary>
	/// The order admin lists' delete commands for the kinds not tested elsewhere, run by type name as the command bar
	/// runs them (OrderCommandTests) with the list's checked row, on rows in the database stand-in.
	/// </summary>
	[Collection("ServiceLocator")]
	public class OrderAdminDeleteHandlerTests
	{
		/// <summary>Runs the insert (its last statement selects the new row's id) and returns that id.</summary>
		private static string Scalar(string sql, Guid id)
		{
			using (var connection = new SqlConnection(DatabaseHost.ConnectionString))
			{
				connection.Open();
				var command = new SqlCommand(sql, connection);
				command.Parameters.AddWithValue("@Id", id);
				command.Parameters.AddWithValue("@Name", "N" + id.ToString("N").Substring(0, 9));
				return Convert.ToString(command.ExecuteScalar());
			}
		}

		[Theory]
		[InlineData("JurisdictionDeleteHandler", "type=TaxJurisdiction",
			"insert into Jurisdiction (DisplayName, CountryCode, JurisdictionType) values (@Name, 'USA', 1); select scope_identity()", "Jurisdiction where JurisdictionId")]
		[InlineData("JurisdictionGroupDeleteHandler", "type=ShippingJurisdiction",
			"insert into JurisdictionGroup (DisplayName, JurisdictionType) values (@Name, 2); select scope_identity()", "JurisdictionGroup where JurisdictionGroupId")]
		[InlineData("PackageDeleteHandler", "", "insert into Package (Name) values (@Name); select scope_identity()", "Package where PackageId")]
		[InlineData("PaymentMethodDeleteHandler", "", "insert into PaymentMethod (PaymentMethodId, Name, LanguageId, SystemKeyword) values (@Id, @Name, 'en', @Name); select @Id",
			"PaymentMethod where PaymentMethodId")]
		[InlineData("ShippingOptionDeleteHandler", "", "insert into ShippingOption (ShippingOptionId, Name) values (@Id, @Name); select @Id", "ShippingOption where ShippingOptionId")]
		[InlineData("ShippingMethodDeleteHandler", "", "insert into ShippingOption (ShippingOptionId, Name) values (@Id, @Name); " +
			"insert into ShippingMethod (ShippingMethodId, ShippingOptionId, LanguageId, Name, Currency) values (@Id, @Id, 'en', @Name, 'USD'); select @Id", "ShippingMethod where ShippingMethodId")]
		public void The_checked_row_is_deleted_and_another_kept(string handler, string query, string insert, string row)
		{
			using (var host = new CommerceDatabaseHost())
			{
				// The administrators' permissions to delete jurisdictions, as the application's security settings give them.
				var permissions = host.Get<Mediachase.Commerce.Permissions>().Order;
				foreach (var type in new[] { permissions.TaxesDelete, permissions.ShippingJurDelete })
					host.Get<EPiServer.DataAbstraction.PermissionRepository>().SavePermissionsAsync(type, new[] { new EPiServer.Security.SecurityEntity("Administrators", EPiServer.Security.SecurityEntityType.Role) }).Wait();
				var deleted = Scalar(insert, Guid.NewGuid());
				var keptId = Guid.NewGuid();
				var kept = Scalar(insert, keptId);

				Request(query);
				Assert.True(Run("Mediachase.Commerce.Manager.Order.CommandHandlers." + handler, "GridId", "lv", "GridSelectedItems", deleted + ";"), Messages());

				var count = "select count(*) from " + row + " = @Name";
				Assert.True(0 == Count(count, deleted), Messages());
				Assert.Equal(1, Count(count, kept));
			}
		}

		/// <summary>
		/// The order lists' delete command deletes the checked purchase order (cancelled first), payment plan or cart,
		/// by the list's class in the query string.
		/// </summary>
		[Fact]
		public void Orders_plans_and_carts_are_deleted_from_their_lists()
		{
			using (var host = new CommerceDatabaseHost("ReadWrite"))
			{
				var repository = host.Get<EPiServer.Commerce.Order.IOrderRepository>();
				var customerId = Guid.NewGuid();
				var orderId = repository.SaveAsPurchaseOrder(Cart(host, customerId)).OrderGroupId;
				var planId = repository.SaveAsPaymentPlan(Cart(host, customerId)).OrderGroupId;
				var cartId = Cart(host, customerId).OrderLink.OrderGroupId;
				Action<string, string> delete = (kind, item) =>
				{
					Request("class=" + kind);
					Assert.True(Run("Mediachase.Commerce.Manager.Order.CommandHandlers.OrderDeleteHandler", "GridId", "lv", "GridSelectedItems", item + ";"), Messages());
				};

				delete("PurchaseOrder", orderId.ToString());
				delete("PaymentPlan", planId.ToString());
				delete("ShoppingCart", Mediachase.Web.Console.Controls.CalretecListView.MakePrimaryKeyIdString(cartId.ToString(), customerId.ToString()));

				Assert.Null(repository.Load<EPiServer.Commerce.Order.IPurchaseOrder>(orderId));
				Assert.Null(repository.Load<EPiServer.Commerce.Order.IPaymentPlan>(planId));
				Assert.Null(repository.Load<EPiServer.Commerce.Order.ICart>(cartId));
			}
		}

		private static int Count(string sql, string id)
		{
			using (var connection = new SqlConnection(DatabaseHost.ConnectionString))
			{
				connection.Open();
				var command = new SqlCommand(sql, connection);
				command.Parameters.AddWithValue("@Name", id);
				return Convert.ToInt32(command.ExecuteScalar());
			}
		}
	}
}
