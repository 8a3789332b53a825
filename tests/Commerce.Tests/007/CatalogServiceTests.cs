using System;
using System.ComponentModel;
using Commerce.Tests.Part010;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Commerce.Catalog.Managers;
using Mediachase.Commerce.Catalog.Objects;
using Mediachase.ConsoleManager.Apps.Catalog;
using Xunit;

namespace Commerce.Tests.Part007
{
	/// <summary>
	/// The catalog-entry object graph that the back office builds: its entries and associations are read through the
	/// catalog context, which refuses them without a licence; an entry row the caller holds is built without it.
	/// </summary>
	[Collection("ServiceLocator")]
	public class CatalogServiceTests
	{
		[Fact]
		public void The_graph_is_refused_through_the_catalog_and_a_given_row_without_associations_is_built_from_the_row()
		{
			using (var host = new CommerceDatabaseHost())
			{
				var service = new CatalogService(host.Get<ICatalogSystem>(), null, null);
				var withAssociations = new CatalogEntryResponseGroup(CatalogEntryResponseGroup.ResponseGroup.CatalogEntryInfo | CatalogEntryResponseGroup.ResponseGroup.Associations | CatalogEntryResponseGroup.ResponseGroup.Catalog);

				Assert.Throws<LicenseException>(() => service.GetCatalogEntry(1, withAssociations));

				var dto = new CatalogEntryDto();
				var row = dto.CatalogEntry.NewCatalogEntryRow();
				row.CatalogEntryId = 1;
				row.Code = "A";
				row.Name = "Entry A";
				row.ClassTypeId = "Product";
				row.MetaClassId = 1;
				row.IsActive = true;
				row.StartDate = DateTime.UtcNow;
				row.EndDate = DateTime.UtcNow.AddYears(1);
				dto.CatalogEntry.AddCatalogEntryRow(row);
				var association = dto.CatalogAssociation.NewCatalogAssociationRow();
				association.CatalogAssociationId = 1;
				association.CatalogEntryId = 1;
				association.AssociationName = "CrossSell";
				association.SortOrder = 0;
				dto.CatalogAssociation.AddCatalogAssociationRow(association);

				// The associated entries are looked up through the catalog; without the association groups they are not.
				Assert.Throws<LicenseException>(() => service.GetCatalogEntry(row, withAssociations));
				Entry a = service.GetCatalogEntry(row, new CatalogEntryResponseGroup(CatalogEntryResponseGroup.ResponseGroup.CatalogEntryInfo));
				Assert.Equal("A", a.ID);
				Assert.Equal("Entry A", a.Name);
			}
		}
	}
}
