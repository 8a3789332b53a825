using System;
using Commerce.Tests.Part015;
using Mediachase.BusinessFoundation.Data;
using Mediachase.Commerce.Manager;
using Xunit;

namespace Commerce.Tests.Part007
{
	/// <summary>
	/// The meta-model helper's bridge deletion refuses a class that is no bridge (deleting a bridge drops its relations
	/// through the catalog view sysindexes and ALTER TABLE ... DROP CONSTRAINT, which the database stand-in does not answer).
	/// </summary>
	[Collection("ServiceLocator")]
	public class MetaDataWrapperTests
	{
		[Fact]
		public void OnlyABridgeClassIsDeletedAsABridge()
		{
			using (new DatabaseHost(typeof(DataContext)))
			{
				DataContext.Current = new DataContext(DatabaseHost.ConnectionString);
				string name = "Shop" + Guid.NewGuid().ToString("N").Substring(0, 8);
				MetaDataWrapper.CreateMetaClass(name, "Shop", "Shops", false, "Title", "Title", 100);

				Assert.Throws<ArgumentException>(() => MetaDataWrapper.DeleteBridge(name));
				Assert.NotNull(MetaDataWrapper.GetMetaClassByName(name));
			}
		}
	}
}
