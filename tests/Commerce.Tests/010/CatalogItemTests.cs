using System;
using System.Data;
using System.Linq;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Catalog.Data;
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Commerce.Catalog.Internal;
using Mediachase.Commerce.Catalog.Managers;
using Mediachase.Commerce.Storage;
using Mediachase.MetaDataPlus;
using Mediachase.MetaDataPlus.Configurator;
using Mediachase.Data.Provider;
using Mediachase.MetaDataPlus.Internal;
using Microsoft.Extensions.Options;
using CatalogDataHelper = Mediachase.Commerce.Catalog.Internal.CatalogDataHelper;
using ContentGuidAdmin = Mediachase.Commerce.Catalog.Internal.ContentGuidAdmin;
using Xunit;

namespace Commerce.Tests.Part010
{
    /// <summary>
    /// The catalog's items on the database stand-in, from the first code past the catalog context's licence check: rows
    /// written as the context's saves write them (DataHelper.SaveDataSetSimple on the catalog's command) and read back
    /// through the catalog's data classes that do not go through the context. As the context's saves do, the catalog's
    /// meta classes are made sure of first.
    /// </summary>
    [Collection("ServiceLocator")]
    public class CatalogItemTests
    {
        private static readonly DefaultCatalogMetaDataModule MetaData = new DefaultCatalogMetaDataModule(Options.Create(new CatalogOptions()));

        private static void Save(DataSet dto, params string[] tables)
        {
            MetaData.EnsureDefaultMetaData();
            DataHelper.SaveDataSetSimple(CatalogDataHelper.CreateDataCommand(), dto, tables);
        }

        private static int MetaClassId(string name) => MetaClass.Load(CatalogContext.MetaDataContext, name).Id;

        private static CatalogNodeDto.CatalogNodeRow AddNode(CatalogNodeDto dto, int catalogId, int parentNodeId, string code, string segment)
        {
            var node = dto.CatalogNode.NewCatalogNodeRow();
            node.CatalogId = catalogId;
            node.ParentNodeId = parentNodeId;
            node.Code = code;
            node.Name = code;
            node.StartDate = DateTime.UtcNow;
            node.EndDate = DateTime.UtcNow.AddYears(1);
            node.MetaClassId = MetaClassId("CatalogNodeEx");
            node.IsActive = true;
            node.SortOrder = 0;
            node.ContentGuid = Guid.NewGuid();
            dto.CatalogNode.AddCatalogNodeRow(node);
            var seo = dto.CatalogItemSeo.NewCatalogItemSeoRow();
            seo.LanguageCode = "en";
            seo.Uri = code + ".aspx";
            seo.UriSegment = segment;
            seo.CatalogNodeRow = node;
            dto.CatalogItemSeo.AddCatalogItemSeoRow(seo);
            return node;
        }

        private static CatalogEntryDto.CatalogEntryRow AddEntry(CatalogEntryDto dto, int catalogId, int nodeId, string code, string classType, string segment)
        {
            var entry = dto.CatalogEntry.NewCatalogEntryRow();
            entry.CatalogId = catalogId;
            entry.MetaClassId = MetaClassId("CatalogEntryEx");
            entry.Name = code;
            entry.Code = code;
            entry.ClassTypeId = classType;
            entry.IsActive = true;
            entry.StartDate = DateTime.UtcNow;
            entry.EndDate = DateTime.UtcNow.AddYears(1);
            entry.ContentGuid = Guid.NewGuid();
            dto.CatalogEntry.AddCatalogEntryRow(entry);
            var seo = dto.CatalogItemSeo.NewCatalogItemSeoRow();
            seo.LanguageCode = "en";
            seo.Uri = code + ".aspx";
            seo.UriSegment = segment;
            seo.CatalogEntryRow = entry;
            dto.CatalogItemSeo.AddCatalogItemSeoRow(seo);
            var relation = dto.NodeEntryRelation.NewNodeEntryRelationRow();
            relation.CatalogId = catalogId;
            relation.CatalogNodeId = nodeId;
            relation.CatalogEntryRow = entry;
            relation.SortOrder = 0;
            relation.IsPrimary = true;
            dto.NodeEntryRelation.AddNodeEntryRelationRow(relation);
            return entry;
        }

        private static void Relate(CatalogRelationDto dto, int parentId, int childId, string relationType)
        {
            var row = dto.CatalogEntryRelation.NewCatalogEntryRelationRow();
            row.ParentEntryId = parentId;
            row.ChildEntryId = childId;
            row.RelationTypeId = relationType;
            row.Quantity = 1;
            row.GroupName = "default";
            row.SortOrder = 0;
            dto.CatalogEntryRelation.AddCatalogEntryRelationRow(row);
        }

        [Fact]
        public void A_catalog_with_two_nodes_and_entries_of_each_kind_is_related_associated_found_and_deleted()
        {
            using (var host = new CommerceDatabaseHost("ReadWrite"))
            {
                string s = Guid.NewGuid().ToString("N").Substring(0, 6);
                var catalogDto = new CatalogDto();
                var catalog = catalogDto.Catalog.NewCatalogRow();
                catalog.Name = "Shoes " + s;
                catalog.StartDate = DateTime.UtcNow;
                catalog.EndDate = DateTime.UtcNow.AddYears(1);
                catalog.DefaultCurrency = "USD";
                catalog.DefaultLanguage = "en";
                catalog.IsActive = true;
                catalog.IsPrimary = false;
                catalog.Created = catalog.Modified = DateTime.UtcNow;
                catalog.SortOrder = 0;
                catalog.ContentGuid = Guid.NewGuid();
                catalog.MetaClassId = 0;
                catalogDto.Catalog.AddCatalogRow(catalog);
                Save(catalogDto, "Catalog", "CatalogLanguage");
                int catalogId = catalog.CatalogId;
                Assert.True(catalogId > 0);

                var nodeDto = new CatalogNodeDto();
                var men = AddNode(nodeDto, catalogId, 0, "men-" + s, "men");
                Save(nodeDto, "CatalogNode", "CatalogItemSeo", "CatalogItemAsset");
                var boots = AddNode(nodeDto, catalogId, men.CatalogNodeId, "boots-" + s, "boots");
                Save(nodeDto, "CatalogNode", "CatalogItemSeo", "CatalogItemAsset");

                var entryDto = new CatalogEntryDto();
                var product = AddEntry(entryDto, catalogId, boots.CatalogNodeId, "P-" + s, "Product", "boot");
                var variation = AddEntry(entryDto, catalogId, boots.CatalogNodeId, "V-" + s, "Variation", "boot-42");
                var package = AddEntry(entryDto, catalogId, men.CatalogNodeId, "K-" + s, "Package", "kit");
                var bundle = AddEntry(entryDto, catalogId, boots.CatalogNodeId, "B-" + s, "Bundle", "boot");
                var price = entryDto.Variation.NewVariationRow();
                price.CatalogEntryRow = variation;
                price.ListPrice = 99.5m;
                price.TrackInventory = true;
                price.Weight = 1.2;
                entryDto.Variation.AddVariationRow(price);
                Save(entryDto, "CatalogEntry", "CatalogItemSeo", "Variation", "CatalogItemAsset", "CatalogAssociation", "NodeEntryRelation", "SalePrice", "Merchant");

                var relationDto = new CatalogRelationDto();
                Relate(relationDto, product.CatalogEntryId, variation.CatalogEntryId, "ProductVariation");
                Relate(relationDto, package.CatalogEntryId, variation.CatalogEntryId, "PackageEntry");
                Relate(relationDto, bundle.CatalogEntryId, variation.CatalogEntryId, "BundleEntry");
                Save(relationDto, "CatalogNodeRelation", "CatalogEntryRelation", "NodeEntryRelation");

                var associationDto = new CatalogAssociationDto();
                var type = associationDto.AssociationType.NewAssociationTypeRow();
                type.AssociationTypeId = "Optional-" + s;
                type.Description = "optional";
                associationDto.AssociationType.AddAssociationTypeRow(type);
                var association = associationDto.CatalogAssociation.NewCatalogAssociationRow();
                association.CatalogEntryId = product.CatalogEntryId;
                association.AssociationName = "CrossSell";
                association.SortOrder = 0;
                associationDto.CatalogAssociation.AddCatalogAssociationRow(association);
                var associated = associationDto.CatalogEntryAssociation.NewCatalogEntryAssociationRow();
                associated.CatalogAssociationRow = association;
                associated.CatalogEntryId = package.CatalogEntryId;
                associated.AssociationTypeId = type.AssociationTypeId;
                associated.SortOrder = 0;
                associationDto.CatalogEntryAssociation.AddCatalogEntryAssociationRow(associated);
                Save(associationDto, "AssociationType", "CatalogAssociation", "CatalogEntryAssociation");

                // The entry's meta-field values, of its class under the catalog's entry class.
                var metaClass = MetaClass.Load(CatalogContext.MetaDataContext, variation.MetaClassId);
                Assert.Equal("CatalogEntry", metaClass.Parent.Name);
                new MetaInstaller().Restore(CatalogContext.MetaDataContext, "<MetaField><Namespace>Test</Namespace><Name>Size" + s +
                    "</Name><DataType>Integer</DataType><AllowNulls>true</AllowNulls><Owner>CatalogEntryEx</Owner></MetaField>");
                var values = new MetaObject(MetaClass.Load(CatalogContext.MetaDataContext, variation.MetaClassId), variation.CatalogEntryId);
                values["Size" + s] = 42;
                var metaObjects = host.Get<CatalogMetaObjectRepository>();
                metaObjects.Update(values, "en");
                Assert.Equal(42, metaObjects.Load(variation.CatalogEntryId, variation.MetaClassId, "en", ReadMode.FromPrimary)["Size" + s]);

                // Codes, ids and content guids resolve both ways.
                var converter = host.Get<ReferenceConverter>();
                Assert.Equal(variation.CatalogEntryId, converter.GetObjectId(converter.GetContentLink(variation.Code)));
                Assert.Equal(CatalogContentType.CatalogNode, converter.GetContentType(converter.GetContentLink(boots.Code)));
                Assert.Equal(boots.Code, converter.GetCode(converter.GetContentLink(boots.CatalogNodeId, CatalogContentType.CatalogNode, 0)));
                Assert.Equal(new[] { product.Code }, converter.GetCodes(new[] { product.ContentGuid }));
                var guids = host.Get<ContentGuidAdmin>();
                Assert.Equal(bundle.CatalogEntryId, guids.GetEntityIdsByContentGuids(new[] { bundle.ContentGuid, Guid.NewGuid() }).Single(pair => pair.Key == bundle.ContentGuid).Value);
                Assert.Equal(men.CatalogNodeId, guids.GetEntityIdByContentGuid(men.ContentGuid));
                Assert.Equal(-1, guids.GetEntityIdByContentGuid(Guid.NewGuid()));
                Assert.Equal(catalog.ContentGuid, guids.ResolveContentGuid(converter.GetContentLink(catalogId, CatalogContentType.Catalog, 0)));
                Assert.Equal(men.ContentGuid, guids.ResolveContentGuid(converter.GetContentLink(men.Code)));
                Assert.Equal(converter.GetContentLink(package.Code), guids.ResolveContentLink(package.ContentGuid));

                // The association with the entry it names.
                var read = CatalogAssociationManager.GetCatalogAssociationDtoByEntryIdsNonCached(new[] { product.CatalogEntryId });
                Assert.Equal("CrossSell", read.CatalogAssociation.Single().AssociationName);
                Assert.Equal(package.CatalogEntryId, read.CatalogEntryAssociation.Single().CatalogEntryId);
                Assert.Equal("optional", read.CatalogEntryAssociation.Single().AssociationTypeRow.Description);

                // The entries of the catalog, and of a node with those of the node below it.
                Assert.Equal(4, CatalogStoredProcedures.GetAllEntriesInCatalogs(new[] { catalogId }).Count);
                Assert.Equal(new[] { bundle.Code, package.Code, product.Code, variation.Code },
                    CatalogStoredProcedures.GetAllEntriesInNodes(new[] { men.CatalogNodeId }).Select(e => e.CatalogEntryCode).OrderBy(c => c));
                Assert.Equal(3, CatalogStoredProcedures.GetAllEntriesInNodes(new[] { boots.CatalogNodeId }).Count());

                // Product and bundle share a URI segment under their primary node.
                var conflict = host.Get<UriSegmentConflictAnalyzer>().GetConflicts().Single(c => c.CatalogId == catalogId);
                Assert.Equal("boot", conflict.UriSegment);
                Assert.Equal(boots.CatalogNodeId, conflict.ParentNodeId);
                Assert.Equal(new[] { product.CatalogEntryId, bundle.CatalogEntryId }.OrderBy(i => i), conflict.EntryIds.OrderBy(i => i));

                // A code in use is refused, and a generated code steps past the codes in use.
                var duplicate = new CatalogEntryDto();
                AddEntry(duplicate, catalogId, men.CatalogNodeId, variation.Code, "Variation", "other");
                Assert.ThrowsAny<Exception>(() => Save(duplicate, "CatalogEntry"));
                var generator = host.Get<UniqueValueGenerator>();
                Assert.True(generator.CheckExistEntryNodeByCode(boots.Code));
                Assert.Equal("sneaker" + s + "_1", generator.GenerateCode("Sneaker" + s));
                AddEntry(entryDto, catalogId, men.CatalogNodeId, "sneaker" + s + "_1", "Variation", "sneaker");
                Save(entryDto, "CatalogEntry", "CatalogItemSeo", "NodeEntryRelation");
                Assert.Equal("sneaker" + s + "_2", generator.GenerateCode("Sneaker" + s));

                // Deleted entries leave their codes free.
                string productCode = product.Code;
                foreach (var entry in entryDto.CatalogEntry.ToList())
                {
                    entry.Delete();
                }
                Save(entryDto, "CatalogEntry", "CatalogItemSeo", "Variation", "CatalogItemAsset", "CatalogAssociation", "NodeEntryRelation", "SalePrice", "Merchant");
                Assert.False(generator.CheckExistEntryNodeByCode(productCode));
                Assert.Empty(CatalogStoredProcedures.GetAllEntriesInCatalogs(new[] { catalogId }));
            }
        }

        [Fact]
        public void Merchants_are_saved_and_listed_and_a_merchant_id_is_not_taken_twice()
        {
            using (new CommerceDatabaseHost())
            {
                var admin = new CatalogEntryAdmin();
                var merchant = admin.CurrentDto.Merchant.NewMerchantRow();
                merchant.MerchantId = Guid.NewGuid();
                merchant.Name = "Acme " + merchant.MerchantId.ToString("N").Substring(0, 6);
                admin.CurrentDto.Merchant.Rows.Add(merchant);
                admin.SaveMerchants();

                Assert.Contains(CatalogEntryManager.GetMerchants().Merchant.Cast<CatalogEntryDto.MerchantRow>(), row => row.MerchantId == merchant.MerchantId && row.Name == merchant.Name);

                var again = new CatalogEntryAdmin();
                var twice = again.CurrentDto.Merchant.NewMerchantRow();
                twice.MerchantId = merchant.MerchantId;
                twice.Name = "Other";
                again.CurrentDto.Merchant.Rows.Add(twice);
                Assert.ThrowsAny<Exception>(() => again.SaveMerchants());
            }
        }
    }
}
