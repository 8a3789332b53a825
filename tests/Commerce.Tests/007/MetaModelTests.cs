using System;
using Commerce.Tests.Part015;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Meta.Management;
using Mediachase.Commerce.Manager;
using Microsoft.Data.SqlClient;
using Xunit;

namespace Commerce.Tests.Part007
{
	/// <summary>
	/// The back office's meta-model helper (MetaDataWrapper) changing the Business Foundation meta
	/// model on the database stand-in, and the application log that log-in and log-out write.
	/// </summary>
	[Collection("ServiceLocator")]
	public class MetaModelTests
	{
		[Fact]
		public void MetaClassAndFieldAreCreatedUpdatedAndDeleted()
		{
			using (new DatabaseHost(typeof(DataContext)))
			{
				DataContext.Current = new DataContext(DatabaseHost.ConnectionString);
				string name = "Gadget" + Guid.NewGuid().ToString("N").Substring(0, 8);

				MetaClass created = MetaDataWrapper.CreateMetaClass(name, "Gadget", "Gadgets", false, "Title", "Title", 100);
				Assert.Equal("Title", created.TitleFieldName);
				Assert.Equal("Title", MetaDataWrapper.GetTitleField(created).Name);

				MetaDataWrapper.UpdateMetaClass(MetaDataWrapper.GetMetaClassByName(name), "Gizmo", "Gizmos", "Name");
				MetaClass updated = MetaDataWrapper.GetMetaClassByName(name);
				Assert.Equal("Gizmo", updated.FriendlyName);
				Assert.Equal("Gizmos", updated.PluralName);
				Assert.Equal("Name", MetaDataWrapper.GetTitleField(updated).FriendlyName);

				MetaField weight = MetaDataWrapper.CreateMetaField(updated, new Mediachase.BusinessFoundation.Data.Meta.Management.AttributeCollection(), "Weight", "Weight", "Integer", true, null);
				Assert.Equal(AccessLevel.Customization, weight.AccessLevel);
				MetaDataWrapper.UpdateMetaFieldFriendlyName(MetaDataWrapper.GetMetaFieldByName(name, "Weight"), "Mass");
				Assert.Equal("Mass", MetaDataWrapper.GetMetaFieldByName(name, "Weight").FriendlyName);

				MetaDataWrapper.DeleteMetaField(MetaDataWrapper.GetMetaClassByName(name), "Weight");
				Assert.Null(MetaDataWrapper.GetMetaFieldByName(name, "Weight"));
				MetaDataWrapper.DeleteMetaField(MetaDataWrapper.GetMetaClassByName(name), "NoSuchField");
			}
		}

		[Fact]
		public void MetaFieldListShowsTheFieldsOfTheNamespaceAndItsSubNamespaces()
		{
			using (DatabaseHost host = new DatabaseHost())
			{
				Mediachase.MetaDataPlus.MetaDataContext context = host.Get<Mediachase.MetaDataPlus.MetaDataContext>();
				string ns = "Mediachase.Test" + Guid.NewGuid().ToString("N").Substring(0, 8);
				Mediachase.MetaDataPlus.Configurator.MetaField color = Mediachase.MetaDataPlus.Configurator.MetaField.Create(context, ns, "Color" + ns.GetHashCode(), "Colour", "", Mediachase.MetaDataPlus.Configurator.MetaDataType.ShortString, 50, true, true, true, false);
				color.Attributes.Add("UseInComparing", "true");
				Mediachase.MetaDataPlus.Configurator.MetaField.Create(context, ns + ".Sizes", "Size" + ns.GetHashCode(), "Size", "", Mediachase.MetaDataPlus.Configurator.MetaDataType.Integer, 4, true, false, false, false);
				Mediachase.MetaDataPlus.Configurator.MetaField.Create(context, ns + "Other", "Weight" + ns.GetHashCode(), "Weight", "", Mediachase.MetaDataPlus.Configurator.MetaDataType.Integer, 4, true, false, false, false);

				System.Data.DataTable list = MetaDataPlusHelper.GetMetaFieldsDataSource(context, ns);
				Assert.Equal(new[] { "Colour", "Size" }, System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(System.Linq.Enumerable.Cast<System.Data.DataRow>(list.Rows), r => (string)r["FriendlyName"])));
				Assert.True((bool)list.Rows[0]["Compare"]);
				Assert.True((bool)list.Rows[0]["MultiLanguage"]);
				Assert.False((bool)list.Rows[1]["Compare"]);
			}
		}

		[Fact]
		public void LogInAndLogOutAreWrittenToTheApplicationLog()
		{
			using (new DatabaseHost())
			{
				string user = "anna" + Guid.NewGuid().ToString("N").Substring(0, 8);
				Mediachase.Commerce.Core.Managers.LogManager.WriteLog("LOGIN", user, "login.aspx", "Commerce Manager", "SYSTEM", "Login or password are incorrect.", false);
				using (SqlConnection connection = new SqlConnection(DatabaseHost.ConnectionString))
				{
					connection.Open();
					SqlCommand command = new SqlCommand("SELECT [Operation], [ObjectKey], [Succeeded], [Notes] FROM [dbo].[ApplicationLog] WHERE [Username] = @Username", connection);
					command.Parameters.AddWithValue("@Username", user);
					using (SqlDataReader reader = command.ExecuteReader())
					{
						Assert.True(reader.Read());
						Assert.Equal("LOGIN", reader.GetString(0));
						Assert.Equal("login.aspx", reader.GetString(1));
						Assert.False(reader.GetBoolean(2));
						Assert.Equal("Login or password are incorrect.", reader.GetString(3));
						Assert.False(reader.Read());
					}
				}
			}
		}
	}
}
