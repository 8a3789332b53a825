using System;
using Commerce.Tests.Part015;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Business;
using Mediachase.BusinessFoundation.Data.Meta.Management;
using Mediachase.Commerce.Manager;
using Xunit;

namespace Commerce.Tests.Part007
{
	/// <summary>
	/// The meta-model helper's bridge classes and reference fields, created and deleted on the database stand-in (a
	/// deletion drops the relation's index and foreign key, then the column or table).
	/// </summary>
	[Collection("ServiceLocator")]
	public class MetaDataWrapperTests
	{
		[Fact]
		public void BridgeClassBetweenTwoClassesIsCreatedAndDeleted()
		{
			using (new DatabaseHost(typeof(DataContext)))
			{
				DataContext.Current = new DataContext(DatabaseHost.ConnectionString);
				string id = Guid.NewGuid().ToString("N").Substring(0, 8);
				MetaDataWrapper.CreateMetaClass("Shop" + id, "Shop", "Shops", false, "Title", "Title", 100);
				MetaDataWrapper.CreateMetaClass("Brand" + id, "Brand", "Brands", false, "Title", "Title", 100);

				MetaClass bridge = MetaDataWrapper.CreateBridgeClass("ShopBrand" + id, "Shop brand", "Shop brands",
					"Shop" + id, "Shop", "Shop", "Brand" + id, "Brand", "Brand");
				Assert.True(bridge.IsBridge);
				Assert.Throws<ArgumentException>(() => MetaDataWrapper.DeleteBridge("Shop" + id));

				MetaDataWrapper.DeleteBridge("ShopBrand" + id);
				Assert.Null(MetaDataWrapper.GetMetaClassByName("ShopBrand" + id));
				MetaDataWrapper.DeleteBridge("ShopBrand" + id);

				// With the bridge's foreign keys gone, a class it linked is deleted too.
				DataContext.Current.MetaModel.DeleteMetaClass("Brand" + id);
				Assert.Null(MetaDataWrapper.GetMetaClassByName("Brand" + id));
			}
		}

		[Fact]
		public void ReferenceFieldIsCreatedAndDeleted()
		{
			using (new DatabaseHost(typeof(DataContext)))
			{
				DataContext.Current = new DataContext(DatabaseHost.ConnectionString);
				string id = Guid.NewGuid().ToString("N").Substring(0, 8);
				MetaDataWrapper.CreateMetaClass("Shop" + id, "Shop", "Shops", false, "Title", "Title", 100);
				MetaDataWrapper.CreateMetaClass("Brand" + id, "Brand", "Brands", false, "Title", "Title", 100);

				MetaField reference = MetaDataWrapper.CreateReference("Shop" + id, "Brand" + id, "Shop", "Shop", true, "", "", "");
				Assert.True(reference.IsReference);
				EntityObject brand = BusinessManager.InitializeEntity("Brand" + id);
				brand["Title"] = "Acme";
				PrimaryKeyId brandId = BusinessManager.Create(brand);

				MetaDataWrapper.DeleteReference("Brand" + id, reference.Name);
				Assert.Null(MetaDataWrapper.GetMetaFieldByName("Brand" + id, reference.Name));
				Assert.Equal("Acme", BusinessManager.Load("Brand" + id, brandId)["Title"]);
				MetaDataWrapper.DeleteReference("NoSuchClass" + id, "Shop");

				// With the reference's foreign key gone, the class it pointed at is deleted too.
				DataContext.Current.MetaModel.DeleteMetaClass("Shop" + id);
				Assert.Null(MetaDataWrapper.GetMetaClassByName("Shop" + id));
			}
		}
	}
}
