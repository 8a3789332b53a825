using System;
using System.Linq;
using Commerce.Tests.Part010;
using EPiServer;
using EPiServer.Commerce.ODP;
using EPiServer.Core;
using EPiServer.DataAccess;
using EPiServer.Framework.Initialization;
using EPiServer.Security;
using EPiServer.Web;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.MetaDataPlus.Configurator;
using Xunit;

namespace Commerce.Tests.Part023
{
    /// <summary>
    /// The product export as the program registers it, in a program that is no web application (past the catalog's
    /// licence check), reading a small catalog through the host's content loader and the catalog content provider.
    /// </summary>
    [Collection("ServiceLocator")]
    public class ProductExportTests
    {
        private sealed class LabelImage : MediaData, IContentImage
        {
        }

        [Fact]
        public void TheFullExportSendsEachEntryOnceWithItsNodePathParentProductAndImage()
        {
            using (var host = new CommerceDatabaseHost("ReadWrite", HostType.Service, typeof(ODPExportJob).Assembly))
            {
                var c = SmallCatalog.Create(host);
                // The product's image is one of the global assets, its asset key the image's content guid.
                var repository = host.Get<IContentRepository>();
                var label = repository.GetDefault<LabelImage>(SiteDefinition.Current.GlobalAssetsRoot);
                label.Name = "label-" + c.Suffix + ".png";
                repository.Save(label, SaveAction.Publish, AccessLevel.NoAccess);
                var product = host.Get<ICatalogSystem>().GetCatalogEntryDto(c.ProductId);
                var image = product.CatalogItemAsset.NewCatalogItemAssetRow();
                image.CatalogEntryRow = product.CatalogEntry.Single();
                image.AssetType = "image";
                image.AssetKey = label.ContentGuid.ToString();
                image.SortOrder = 1;
                product.CatalogItemAsset.AddCatalogItemAssetRow(image);
                host.Get<ICatalogSystem>().SaveCatalogEntry(product);
                var marketKey = OdpServers.NewMarketKey();
                host.Get<ODPJobOptions>().MarketKeys.Add(marketKey);

                var result = host.Get<IProductExporter>().Export(null);

                Assert.Equal(0, result.ErrorCount);
                var file = Assert.Single(OdpServers.ReadFiles(marketKey.TrackingId, out _), f => f.Contains(c.Suffix));
                Assert.Equal(new[]
                {
                    "product_id,category,name,sku,price,parent_product_id,image_url",
                    $"\"{c.CrossSellCode}\",\"Red > Rioja\",\"{c.CrossSellCode}\",\"{c.CrossSellCode}\",\"0\",\"{c.CrossSellCode}\",\"\"",
                    $"\"{c.ProductCode}\",\"Red\",\"{c.ProductCode}\",\"{c.ProductCode}\",\"0\",\"{c.ProductCode}\",\"/globalassets/{label.Name}\"",
                    $"\"{c.VariationCode}\",\"Red\",\"{c.VariationCode}\",\"{c.VariationCode}\",\"0\",\"{c.ProductCode}\",\"\""
                }, file.Substring(1).Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries));
            }
        }

        [Fact]
        public void TheDeltaExportWithoutProductsSendsOnlyTheVariationsChangedInTheWindow()
        {
            using (var host = new CommerceDatabaseHost("ReadWrite", HostType.Service, typeof(ODPExportJob).Assembly))
            {
                var c = SmallCatalog.Create(host);
                var marketKey = OdpServers.NewMarketKey();
                var options = host.Get<ODPJobOptions>();
                options.MarketKeys.Add(marketKey);
                options.IncludeProducts = false;
                var from = DateTime.UtcNow.AddMilliseconds(-100);
                host.Get<CatalogItemChangeNotifier>().NotifyChanges(new[] { c.ProductId, c.CrossSellId });

                var result = host.Get<IProductExporter>().Export(from, DateTime.UtcNow.AddSeconds(1), null);

                Assert.Equal(0, result.ErrorCount);
                Assert.Equal(1, result.ExportedItemsCount);
                var file = Assert.Single(OdpServers.ReadFiles(marketKey.TrackingId, out _), f => f.Contains(c.Suffix));
                Assert.Equal(new[]
                {
                    "product_id,category,name,sku,price,parent_product_id,image_url",
                    $"\"{c.CrossSellCode}\",\"Red > Rioja\",\"{c.CrossSellCode}\",\"{c.CrossSellCode}\",\"0\",\"{c.CrossSellCode}\",\"\""
                }, file.Substring(1).Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries));
            }
        }

        [Fact]
        public void TheDeltaExportWithoutProductsGoesOnPastAPageOfChangesHoldingOnlyProducts()
        {
            using (var host = new CommerceDatabaseHost("ReadWrite", HostType.Service, typeof(ODPExportJob).Assembly))
            {
                var c = SmallCatalog.Create(host);
                var marketKey = OdpServers.NewMarketKey();
                var options = host.Get<ODPJobOptions>();
                options.MarketKeys.Add(marketKey);
                options.IncludeProducts = false;
                // The export reads the changes in pages of 50, by entry id: 50 products, then a variation saved after them.
                var entries = new CatalogEntryDto();
                for (var i = 0; i < 50; i++)
                {
                    AddEntry(entries, c, "Crianza-" + i + "-" + c.Suffix, "Product");
                }
                var variation = AddEntry(entries, c, "Reserva-75cl-" + c.Suffix, "Variation");
                host.Get<ICatalogSystem>().SaveCatalogEntry(entries);
                var from = DateTime.UtcNow.AddMilliseconds(-100);
                host.Get<CatalogItemChangeNotifier>().NotifyChanges(entries.CatalogEntry.Select(e => e.CatalogEntryId).ToList());

                var result = host.Get<IProductExporter>().Export(from, DateTime.UtcNow.AddSeconds(1), null);

                Assert.Equal(0, result.ErrorCount);
                Assert.Equal(1, result.ExportedItemsCount);
                var file = Assert.Single(OdpServers.ReadFiles(marketKey.TrackingId, out _), f => f.Contains(c.Suffix));
                Assert.Equal(new[]
                {
                    "product_id,category,name,sku,price,parent_product_id,image_url",
                    $"\"{variation.Code}\",\"Red\",\"{variation.Code}\",\"{variation.Code}\",\"0\",\"{variation.Code}\",\"\""
                }, file.Substring(1).Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries));
            }
        }

        /// <summary>Adds an active entry of the small catalog's, in its top node.</summary>
        private static CatalogEntryDto.CatalogEntryRow AddEntry(CatalogEntryDto dto, SmallCatalog c, string code, string classType)
        {
            var entry = dto.CatalogEntry.NewCatalogEntryRow();
            entry.CatalogId = c.CatalogId;
            entry.MetaClassId = MetaClass.Load(CatalogContext.MetaDataContext, "CatalogEntryEx").Id;
            entry.Name = entry.Code = code;
            entry.ClassTypeId = classType;
            entry.IsActive = true;
            entry.StartDate = DateTime.UtcNow.AddDays(-1);
            entry.EndDate = DateTime.UtcNow.AddYears(1);
            entry.ContentGuid = Guid.NewGuid();
            dto.CatalogEntry.AddCatalogEntryRow(entry);
            var relation = dto.NodeEntryRelation.NewNodeEntryRelationRow();
            relation.CatalogId = c.CatalogId;
            relation.CatalogNodeId = c.TopNodeId;
            relation.CatalogEntryRow = entry;
            relation.SortOrder = 0;
            relation.IsPrimary = true;
            dto.NodeEntryRelation.AddNodeEntryRelationRow(relation);
            return entry;
        }
    }
}
