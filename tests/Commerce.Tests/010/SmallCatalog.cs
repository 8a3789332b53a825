using System;
using System.Linq;
using EPiServer.Framework.Initialization;
using Mediachase.Commerce;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Commerce.Inventory;
using Mediachase.Commerce.InventoryService;
using Mediachase.Commerce.Pricing;
using Mediachase.MetaDataPlus.Configurator;

namespace Commerce.Tests.Part010
{
    /// <summary>
    /// A small catalog saved through the catalog system that the start-up builds for a program that is no web
    /// application (past the catalog's licence check): a top node and a node under it; a product in the top node with
    /// its variation (both there), and a second variation in the lower node that the product associates as a
    /// cross-sell; SEO rows ("en"), the display template "WineDetail", variation data, an asset of the product, prices in the market "US" and inventory in
    /// a warehouse of the catalog's own. Every code ends in a suffix new to each catalog.
    /// </summary>
    internal sealed class SmallCatalog
    {
        private static readonly DateTime Past = new DateTime(2020, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public string Suffix { get; private set; }
        public string Name => "Wines " + Suffix;
        public int CatalogId { get; private set; }
        public int TopNodeId { get; private set; }
        public int SubNodeId { get; private set; }
        public int ProductId { get; private set; }
        public int VariationId { get; private set; }
        public int CrossSellId { get; private set; }
        public string TopNodeCode => "Red-" + Suffix;
        public string SubNodeCode => "Rioja-" + Suffix;
        public string ProductCode => "Tempranillo-" + Suffix;
        public string VariationCode => "Tempranillo-75cl-" + Suffix;
        public string CrossSellCode => "Garnacha-75cl-" + Suffix;
        public string WarehouseCode => "Cellar-" + Suffix;

        /// <summary>Starts the commerce assemblies as a program that is no web application, read-write.</summary>
        public static CommerceDatabaseHost StartHost() => new CommerceDatabaseHost("ReadWrite", HostType.Service);

        /// <summary>
        /// Saves a new small catalog through the host's catalog system, price detail, warehouse and inventory services,
        /// with its prices in the market given.
        /// </summary>
        public static SmallCatalog Create(CommerceDatabaseHost host, string marketId = "US")
        {
            var catalog = new SmallCatalog { Suffix = Guid.NewGuid().ToString("N").Substring(0, 8) };
            var system = host.Get<ICatalogSystem>();

            var catalogDto = new CatalogDto();
            var row = catalogDto.Catalog.NewCatalogRow();
            row.Name = catalog.Name;
            row.StartDate = Past;
            row.EndDate = Past.AddYears(50);
            row.DefaultCurrency = "USD";
            row.DefaultLanguage = "en";
            row.WeightBase = "kg";
            row.LengthBase = "cm";
            row.IsActive = true;
            row.IsPrimary = false;
            row.Created = row.Modified = DateTime.UtcNow;
            row.SortOrder = 0;
            row.ContentGuid = Guid.NewGuid();
            row.MetaClassId = 0;
            catalogDto.Catalog.AddCatalogRow(row);
            var language = catalogDto.CatalogLanguage.NewCatalogLanguageRow();
            language.CatalogId = row.CatalogId;
            language.LanguageCode = "en";
            language.UriSegment = "wines-" + catalog.Suffix;
            catalogDto.CatalogLanguage.AddCatalogLanguageRow(language);
            system.SaveCatalog(catalogDto);
            catalog.CatalogId = row.CatalogId;

            catalog.TopNodeId = catalog.SaveNode(system, 0, catalog.TopNodeCode);
            catalog.SubNodeId = catalog.SaveNode(system, catalog.TopNodeId, catalog.SubNodeCode);

            var entries = new CatalogEntryDto();
            var product = catalog.AddEntry(entries, catalog.ProductCode, "Product", catalog.TopNodeId, null);
            var variation = catalog.AddEntry(entries, catalog.VariationCode, "Variation", catalog.TopNodeId, 12.5m);
            var crossSell = catalog.AddEntry(entries, catalog.CrossSellCode, "Variation", catalog.SubNodeId, 9m);
            var asset = entries.CatalogItemAsset.NewCatalogItemAssetRow();
            asset.CatalogEntryRow = product;
            asset.AssetType = "image";
            asset.AssetKey = "label-" + catalog.Suffix;
            asset.GroupName = "Small";
            asset.SortOrder = 0;
            entries.CatalogItemAsset.AddCatalogItemAssetRow(asset);
            system.SaveCatalogEntry(entries);
            catalog.ProductId = product.CatalogEntryId;
            catalog.VariationId = variation.CatalogEntryId;
            catalog.CrossSellId = crossSell.CatalogEntryId;

            var relations = new CatalogRelationDto();
            var relation = relations.CatalogEntryRelation.NewCatalogEntryRelationRow();
            relation.ParentEntryId = catalog.ProductId;
            relation.ChildEntryId = catalog.VariationId;
            relation.RelationTypeId = "ProductVariation";
            relation.Quantity = 1;
            relation.GroupName = "default";
            relation.SortOrder = 0;
            relations.CatalogEntryRelation.AddCatalogEntryRelationRow(relation);
            system.SaveCatalogRelationDto(relations);

            var associations = new CatalogAssociationDto();
            var association = associations.CatalogAssociation.NewCatalogAssociationRow();
            association.CatalogEntryId = catalog.ProductId;
            association.AssociationName = "CrossSell";
            association.AssociationDescription = "Also from Spain";
            association.SortOrder = 0;
            associations.CatalogAssociation.AddCatalogAssociationRow(association);
            var associated = associations.CatalogEntryAssociation.NewCatalogEntryAssociationRow();
            associated.CatalogAssociationRow = association;
            associated.CatalogEntryId = catalog.CrossSellId;
            associated.SortOrder = 0;
            associated.AssociationTypeId = "OPTIONAL";
            associations.CatalogEntryAssociation.AddCatalogEntryAssociationRow(associated);
            system.SaveCatalogAssociation(associations);

            host.Get<IWarehouseRepository>().Save(new Warehouse
            {
                Code = catalog.WarehouseCode, Name = "Cellar", IsActive = true, IsFulfillmentCenter = true,
                ContactInformation = new WarehouseContactInformation { City = "Logroño", CountryCode = "ESP" }
            });
            host.Get<IInventoryService>().Insert(new[]
            {
                new InventoryRecord(catalog.VariationCode, catalog.WarehouseCode, true, 24, 0, 0, 0, 0, 0, Past, Past, Past, 0, 0),
                new InventoryRecord(catalog.CrossSellCode, catalog.WarehouseCode, true, 6, 0, 0, 0, 0, 0, Past, Past, Past, 0, 0)
            });
            host.Get<IPriceDetailService>().Save(new IPriceDetailValue[] { Price(catalog.VariationCode, 12.5m, marketId), Price(catalog.CrossSellCode, 9m, marketId) });
            return catalog;
        }

        /// <summary>
        /// Lists the catalog's warehouse before the warehouses of other catalogs, so that it is the fulfilment centre an
        /// order without a warehouse is given (the warehouses keep no fulfilment priority, and list in sort order).
        /// </summary>
        public void ListWarehouseFirst(CommerceDatabaseHost host)
        {
            var warehouses = host.Get<IWarehouseRepository>();
            var cellar = (Warehouse)((Warehouse)warehouses.Get(WarehouseCode)).CreateWritableClone();
            cellar.SortOrder = warehouses.List().Min(w => w.SortOrder) - 1;
            warehouses.Save(cellar);
        }

        /// <summary>Deletes the catalog's warehouse with its stock, so that the warehouses of many catalogs do not pile up.</summary>
        public void DeleteWarehouse(CommerceDatabaseHost host)
        {
            var warehouses = host.Get<IWarehouseRepository>();
            warehouses.Delete(warehouses.Get(WarehouseCode).WarehouseId.Value);
        }

        private static PriceDetailValue Price(string code, decimal amount, string marketId) => new PriceDetailValue
        {
            CatalogKey = new CatalogKey(code), MarketId = new MarketId(marketId), CustomerPricing = CustomerPricing.AllCustomers,
            ValidFrom = Past, MinQuantity = 0, UnitPrice = new Money(amount, new Currency("USD"))
        };

        private static int MetaClassId(string name) => MetaClass.Load(CatalogContext.MetaDataContext, name)?.Id ?? 0;

        private int SaveNode(ICatalogSystem system, int parentNodeId, string code)
        {
            var dto = new CatalogNodeDto();
            var node = dto.CatalogNode.NewCatalogNodeRow();
            node.CatalogId = CatalogId;
            node.ParentNodeId = parentNodeId;
            node.Code = code;
            node.Name = code.Substring(0, code.IndexOf('-'));
            node.StartDate = Past;
            node.EndDate = Past.AddYears(50);
            node.MetaClassId = MetaClassId("CatalogNodeEx");
            node.IsActive = true;
            node.SortOrder = 0;
            node.ContentGuid = Guid.NewGuid();
            dto.CatalogNode.AddCatalogNodeRow(node);
            AddSeo(dto.CatalogItemSeo, code).CatalogNodeRow = node;
            system.SaveCatalogNode(dto);
            return node.CatalogNodeId;
        }

        private CatalogEntryDto.CatalogEntryRow AddEntry(CatalogEntryDto dto, string code, string classType, int nodeId, decimal? listPrice)
        {
            var entry = dto.CatalogEntry.NewCatalogEntryRow();
            entry.CatalogId = CatalogId;
            entry.MetaClassId = MetaClassId("CatalogEntryEx");
            entry.Name = code;
            entry.Code = code;
            entry.ClassTypeId = classType;
            entry.TemplateName = "WineDetail";
            entry.IsActive = true;
            entry.StartDate = Past;
            entry.EndDate = Past.AddYears(50);
            entry.ContentGuid = Guid.NewGuid();
            dto.CatalogEntry.AddCatalogEntryRow(entry);
            var seo = dto.CatalogItemSeo.NewCatalogItemSeoRow();
            seo.LanguageCode = "en";
            seo.Uri = code.ToLowerInvariant() + ".aspx";
            seo.UriSegment = code.ToLowerInvariant();
            seo.CatalogEntryRow = entry;
            dto.CatalogItemSeo.AddCatalogItemSeoRow(seo);
            var relation = dto.NodeEntryRelation.NewNodeEntryRelationRow();
            relation.CatalogId = CatalogId;
            relation.CatalogNodeId = nodeId;
            relation.CatalogEntryRow = entry;
            relation.SortOrder = dto.CatalogEntry.Count;
            relation.IsPrimary = true;
            dto.NodeEntryRelation.AddNodeEntryRelationRow(relation);
            if (listPrice.HasValue)
            {
                var variation = dto.Variation.NewVariationRow();
                variation.CatalogEntryRow = entry;
                variation.ListPrice = listPrice.Value;
                variation.TaxCategoryId = 0;
                variation.TrackInventory = true;
                variation.Weight = 1.2;
                variation.MinQuantity = 1;
                variation.MaxQuantity = 12;
                dto.Variation.AddVariationRow(variation);
            }
            return entry;
        }

        private static CatalogNodeDto.CatalogItemSeoRow AddSeo(CatalogNodeDto.CatalogItemSeoDataTable table, string code)
        {
            var seo = table.NewCatalogItemSeoRow();
            seo.LanguageCode = "en";
            seo.Uri = code.ToLowerInvariant() + ".aspx";
            seo.UriSegment = code.ToLowerInvariant();
            table.AddCatalogItemSeoRow(seo);
            return seo;
        }
    }
}
