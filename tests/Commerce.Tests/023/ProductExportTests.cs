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
    }
}
