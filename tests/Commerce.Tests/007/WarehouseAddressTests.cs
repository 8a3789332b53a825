using System;
using System.Collections;
using System.Collections.Specialized;
using System.Reflection;
using System.Web.UI.WebControls;
using Commerce.Tests.Part010;
using Mediachase.Commerce.Inventory;
using Mediachase.Commerce.Manager.Catalog.Tabs;
using Xunit;

namespace Commerce.Tests.Part007
{
	/// <summary>
	/// A warehouse's address edited through the catalog admin's address tab and saved with the warehouse, as the
	/// warehouse edit view saves the object its tabs leave in the shared context.
	/// </summary>
	[Collection("ServiceLocator")]
	public class WarehouseAddressTests
	{
		private static WarehouseAddressEditTab Tab(string city, string line1)
		{
			var tab = new WarehouseAddressEditTab();
			foreach (FieldInfo f in typeof(WarehouseAddressEditTab).GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (f.FieldType == typeof(TextBox))
					f.SetValue(tab, new TextBox { Text = f.Name == "City" ? city : f.Name == "Line1" ? line1 : f.Name == "CountryCode" ? "SWE" : String.Empty });
			return tab;
		}

		[Fact]
		public void The_address_tab_writes_the_address_into_the_warehouse_that_is_saved()
		{
			using (var host = new CommerceDatabaseHost())
			{
				var warehouses = host.Get<IWarehouseRepository>();
				string code = "W" + Guid.NewGuid().ToString("N").Substring(0, 8);
				warehouses.Save(new Warehouse { Code = code, Name = "North", IsActive = true, ContactInformation = new WarehouseContactInformation { City = "Stockholm", CountryCode = "SWE" } });
				IWarehouse stored = warehouses.Get(code);

				IDictionary context = new ListDictionary { { "Warehouse", stored } };
				var tab = Tab("Umeå", "Storgatan 1");
				tab.LoadContext(context);
				tab.SaveChanges(context);
				Assert.NotSame(stored, context["Warehouse"]);
				warehouses.Save((IWarehouse)context["Warehouse"]);

				IWarehouse saved = warehouses.Get(code);
				Assert.Equal("North", saved.Name);
				Assert.Equal("Umeå", saved.ContactInformation.City);
				Assert.Equal("Storgatan 1", saved.ContactInformation.Line1);
				Assert.Equal("SWE", saved.ContactInformation.CountryCode);

				// A field cleared in the form is saved empty, not kept.
				context = new ListDictionary { { "Warehouse", saved } };
				Tab("Luleå", String.Empty).SaveChanges(context);
				warehouses.Save((IWarehouse)context["Warehouse"]);
				saved = warehouses.Get(code);
				Assert.Equal("Luleå", saved.ContactInformation.City);
				Assert.True(String.IsNullOrEmpty(saved.ContactInformation.Line1));

				warehouses.Delete(saved.WarehouseId.Value);
				Assert.Null(warehouses.Get(code));
			}
		}
	}
}
