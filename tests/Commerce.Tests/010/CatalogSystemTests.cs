using System;
using System.Collections.Generic;
using System.Linq;
using EPiServer.Core;
using EPiServer.Framework.Cache;
using Mediachase.Commerce;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Catalog.Data;
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Commerce.Catalog.Managers;
using Mediachase.Commerce.Catalog.Search;
using Mediachase.Commerce.InventoryService;
using Mediachase.Commerce.Pricing;
using Xunit;
using EntryGroup = Mediachase.Commerce.Catalog.Managers.CatalogEntryResponseGroup.ResponseGroup;

namespace Commerce.Tests.Part010
{
    /// <summary>
    /// The catalog system from the first code past its licence check: the catalog context that the start-up builds
    /// for a program that is no web application, on the database stand-in, over a small catalog.
    /// </summary>
    [Collection("ServiceLocator")]
    public class CatalogSystemTests
    {
        [Fact]
        public void A_small_catalog_is_read_back_through_each_look_up_with_its_response_groups()
        {
            using (var host = SmallCatalog.StartHost())
            {
                var c = SmallCatalog.Create(host);
                var system = host.Get<ICatalogSystem>();

                Assert.Contains(system.GetCatalogDto().Catalog, r => r.CatalogId == c.CatalogId && r.Name == c.Name);
                Assert.Equal("en", system.GetCatalogDto(c.CatalogId).CatalogLanguage.Single().LanguageCode);
                Assert.Contains(system.GetCatalogDto(Guid.NewGuid()).Catalog, r => r.CatalogId == c.CatalogId);

                Assert.Equal(new[] { c.TopNodeCode }, system.GetCatalogNodesDto(c.CatalogId, 0).CatalogNode.Select(n => n.Code));
                Assert.Equal(new[] { c.SubNodeCode }, system.GetCatalogNodesDto(c.CatalogId, c.TopNodeId).CatalogNode.Select(n => n.Code));
                Assert.Equal(2, system.GetCatalogNodesDto(c.CatalogId).CatalogNode.Count);
                Assert.Equal(new[] { c.SubNodeCode }, system.GetCatalogNodesDto(c.Name, c.TopNodeCode).CatalogNode.Select(n => n.Code));
                Assert.Equal(new[] { c.TopNodeCode }, system.GetCatalogNodesDto(c.Name).CatalogNode.Select(n => n.Code));
                var node = system.GetCatalogNodeDto(c.SubNodeId);
                Assert.Equal(c.TopNodeId, node.CatalogNode.Single().ParentNodeId);
                Assert.Equal(c.SubNodeCode.ToLowerInvariant(), node.CatalogItemSeo.Single().UriSegment);
                Assert.Equal(c.SubNodeId, system.GetCatalogNodeDto(c.SubNodeCode).CatalogNode.Single().CatalogNodeId);
                Assert.Equal(c.SubNodeId, system.GetCatalogNodeDto(c.SubNodeCode.ToLowerInvariant() + ".aspx", "en").CatalogNode.Single().CatalogNodeId);
                Assert.Equal(c.TopNodeCode, system.GetCatalogNode(c.TopNodeId).ID);

                var full = system.GetCatalogEntryDto(c.ProductId);
                var product = full.CatalogEntry.Single();
                Assert.Equal(c.ProductCode, product.Code);
                Assert.Single(product.GetCatalogItemSeoRows());
                Assert.Equal("label-" + c.Suffix, product.GetCatalogItemAssetRows().Single().AssetKey);
                Assert.Equal("CrossSell", product.GetCatalogAssociationRows().Single().AssociationName);
                Assert.Equal(c.TopNodeId, product.GetNodeEntryRelationRows().Single().CatalogNodeId);
                var info = system.GetCatalogEntryDto(c.ProductId, new CatalogEntryResponseGroup(EntryGroup.CatalogEntryInfo));
                Assert.Equal(1, info.CatalogEntry.Count);
                Assert.True(info.CatalogItemSeo.Count + info.CatalogItemAsset.Count + info.CatalogAssociation.Count + info.NodeEntryRelation.Count == 0);
                Assert.Equal(12.5m, system.GetCatalogEntryDto(c.VariationCode).Variation.Single().ListPrice);
                Assert.Empty(system.GetCatalogEntryDto("No-" + c.Suffix).CatalogEntry);
                Assert.Null(system.GetCatalogEntry("No-" + c.Suffix));
                var variation = system.GetCatalogEntry(c.VariationCode);
                Assert.Equal(24m, variation.InventoryRecords.Single().PurchaseAvailableQuantity);
                Assert.Equal(12m, variation.ItemAttributes.MaxQuantity);

                Assert.Equal(new[] { c.ProductCode, c.VariationCode }, system.GetCatalogEntriesDto(c.CatalogId, c.TopNodeId).CatalogEntry.Select(e => e.Code));
                Assert.Equal(3, system.GetCatalogEntriesDto(c.CatalogId).CatalogEntry.Count);
                Assert.Equal(3, system.GetCatalogEntriesDto(c.Name).CatalogEntry.Count);
                Assert.Equal(new[] { c.CrossSellCode }, system.GetCatalogEntriesByNodeDto(c.Name, c.SubNodeCode).CatalogEntry.Select(e => e.Code));
                Assert.Equal(2, system.GetCatalogEntriesDto(new[] { c.ProductId, c.CrossSellId, c.ProductId }).CatalogEntry.Count);
#pragma warning disable CS0618
                Assert.Equal(c.VariationId, system.GetCatalogEntriesDto(c.ProductId, "Variation", "ProductVariation").CatalogEntry.Single().CatalogEntryId);
                Assert.Equal(2, system.GetCatalogEntriesDto("%-75cl-" + c.Suffix, "Variation").CatalogEntry.Count);
#pragma warning restore CS0618
                Assert.Equal(c.CrossSellId, system.GetAssociatedCatalogEntriesDto(c.ProductId, "CrossSell").CatalogEntry.Single().CatalogEntryId);
                Assert.Equal(c.CrossSellId, system.GetAssociatedCatalogEntriesDto(c.ProductCode, string.Empty).CatalogEntry.Single().CatalogEntryId);
                Assert.Empty(system.GetAssociatedCatalogEntriesDto(c.ProductCode, "UpSell").CatalogEntry);
                Assert.Equal(c.CrossSellId, system.GetCatalogEntryByUriDto(c.CrossSellCode.ToLowerInvariant() + ".aspx", "en").CatalogEntry.Single().CatalogEntryId);

                var items = system.FindCatalogItemsTable(new Mediachase.Commerce.Catalog.Managers.ItemSearchParameters { CatalogId = c.CatalogId, ParentNodeId = c.TopNodeId });
                Assert.Equal(new[] { c.SubNodeCode, c.ProductCode, c.VariationCode }, items.Rows.Cast<System.Data.DataRow>().Select(r => (string)r["Code"]));
            }
        }

        [Fact]
        public void Entry_and_node_searches_narrow_by_node_codes_page_and_count()
        {
            using (var host = SmallCatalog.StartHost())
            {
                var c = SmallCatalog.Create(host);
                var system = host.Get<ICatalogSystem>();
                var parameters = new CatalogSearchParameters();
                parameters.CatalogNodes.Add(c.TopNodeCode);
                parameters.CatalogNodes.Add(c.SubNodeCode);
                int count = 0;
                var page = system.FindItemsDto(parameters, new CatalogSearchOptions { StartingRecord = 1, RecordsToRetrieve = 1 }, ref count);
                Assert.Equal(3, count);
                Assert.Equal(new[] { c.VariationCode }, page.CatalogEntry.Select(e => e.Code));

                parameters.CatalogNodes.Remove(c.TopNodeCode);
                Assert.Equal(new[] { c.CrossSellCode }, system.FindItemsDto(parameters, new CatalogSearchOptions(), ref count).CatalogEntry.Select(e => e.Code));
                Assert.Equal(1, count);
                Assert.Equal(new[] { c.SubNodeCode }, system.FindNodesDto(parameters, new CatalogSearchOptions(), ref count).CatalogNode.Select(n => n.Code));
                Assert.Equal(1, count);
            }
        }

        [Fact]
        public void Relations_and_associations_are_read_back_by_catalog_asset_child_entry_association_and_entry()
        {
            using (var host = SmallCatalog.StartHost())
            {
                var c = SmallCatalog.Create(host);
                var system = host.Get<ICatalogSystem>();

                var all = system.GetCatalogRelationDto(c.CatalogId, 0, 0, string.Empty, new CatalogRelationResponseGroup());
                Assert.Equal(c.VariationId, all.CatalogEntryRelation.Single().ChildEntryId);
                Assert.Equal(3, all.NodeEntryRelation.Count);
                var own = system.GetCatalogRelationDto(0, 0, c.CrossSellId, string.Empty, new CatalogRelationResponseGroup(CatalogRelationResponseGroup.ResponseGroup.NodeEntry));
                Assert.Equal(c.SubNodeId, own.NodeEntryRelation.Single().CatalogNodeId);
                Assert.Empty(own.CatalogEntryRelation);
                Assert.Equal(c.ProductId, system.GetCatalogRelationDto("label-" + c.Suffix).NodeEntryRelation.Single().CatalogEntryId);
                Assert.Equal(c.ProductId, system.GetCatalogRelationDto(c.VariationId).CatalogEntryRelation.Single().ParentEntryId);

                var byEntry = system.GetCatalogAssociationDtoByEntryId(c.ProductId);
                var association = byEntry.CatalogAssociation.Single();
                Assert.Equal(c.CrossSellId, association.GetCatalogEntryAssociationRows().Single().CatalogEntryId);
                Assert.Equal(association.CatalogAssociationId, system.GetCatalogAssociationDtoByEntryCode(c.CatalogId, c.ProductCode).CatalogAssociation.Single().CatalogAssociationId);
                Assert.Equal(c.ProductId, system.GetCatalogAssociationDto(association.CatalogAssociationId).CatalogAssociation.Single().CatalogEntryId);
                Assert.Contains(system.GetCatalogAssociationDto("CrossSell").CatalogAssociation, a => a.CatalogAssociationId == association.CatalogAssociationId);
                Assert.Empty(system.GetCatalogAssociationDto(0).CatalogAssociation);
            }
        }

        [Fact]
        public void Deletes_take_what_hangs_on_the_item_and_a_recursive_entry_delete_its_variations()
        {
            using (var host = SmallCatalog.StartHost())
            {
                var system = host.Get<ICatalogSystem>();
                var inventory = host.Get<IInventoryService>();
                var prices = host.Get<IPriceService>();
                var c = SmallCatalog.Create(host);

                system.DeleteCatalogEntry(c.ProductId, false);
                Assert.Empty(system.GetCatalogEntryDto(c.ProductId).CatalogEntry);
                Assert.Single(system.GetCatalogEntryDto(c.VariationId).CatalogEntry);
                Assert.Empty(system.GetCatalogRelationDto(c.VariationId).CatalogEntryRelation);
                Assert.Empty(system.GetCatalogRelationDto("label-" + c.Suffix).NodeEntryRelation);
                system.DeleteCatalogEntries(new[] { c.VariationId, c.CrossSellId });
                Assert.Empty(system.GetCatalogEntriesDto(c.CatalogId).CatalogEntry);
                Assert.Empty(inventory.QueryByEntry(new[] { c.VariationCode, c.CrossSellCode }));
                Assert.Empty(prices.GetCatalogEntryPrices(new CatalogKey(c.VariationCode)));

                c = SmallCatalog.Create(host);
                system.DeleteCatalogEntry(c.ProductId, true);
                Assert.Equal(new[] { c.CrossSellCode }, system.GetCatalogEntriesDto(c.CatalogId).CatalogEntry.Select(e => e.Code));
                system.DeleteCatalogNodeAndEntries(c.TopNodeId);
                Assert.Empty(system.GetCatalogNodesDto(c.CatalogId).CatalogNode);
                Assert.Empty(system.GetCatalogEntriesDto(c.CatalogId).CatalogEntry);

                c = SmallCatalog.Create(host);
                system.DeleteCatalogNode(c.SubNodeId);
                Assert.Equal(new[] { c.TopNodeCode }, system.GetCatalogNodesDto(c.CatalogId).CatalogNode.Select(n => n.Code));
                Assert.Empty(system.GetCatalogEntryDto(c.CrossSellId).NodeEntryRelation);
                system.DeleteCatalog(c.CatalogId);
                Assert.Empty(system.GetCatalogDto(c.CatalogId).Catalog);
                Assert.Empty(system.GetCatalogEntriesDto(new[] { c.ProductId, c.VariationId, c.CrossSellId }).CatalogEntry);
                Assert.Empty(system.GetCatalogNodesDto(c.CatalogId).CatalogNode);
            }
        }

        [Fact]
        public void An_entry_moved_to_the_archive_is_listed_with_its_name_and_its_relations_out_of_the_archive_are_invalid()
        {
            using (var host = SmallCatalog.StartHost())
            {
                var c = SmallCatalog.Create(host);
                var system = host.Get<ICatalogSystem>();
                var archive = host.Get<CatalogArchivedAdmin>();
                var dto = system.GetCatalogEntryDto(c.CrossSellId, new CatalogEntryResponseGroup(EntryGroup.CatalogEntryInfo));
                dto.CatalogEntry[0].CatalogId = CatalogArchivedAdmin.GetCatalogArchivedId;
                system.SaveCatalogEntry(dto);
                archive.AddArchiveEntry(c.CrossSellId, DateTime.UtcNow, "admin", c.CatalogId, c.SubNodeId);

                var archived = archive.GetArchives().Single(a => a.CatalogEntryId == c.CrossSellId);
                Assert.Equal(c.CrossSellCode, archived.Name);
                Assert.Equal(c.SubNodeId, archived.OriginalParentId);
                Assert.Null(archived.CatalogNodeId);
                var (nodeIds, entryIds) = CatalogArchivedAdmin.GetInvalidArchiveRelationIds();
                Assert.Contains(c.SubNodeId, nodeIds);
                Assert.Contains(c.ProductId, entryIds);
                Assert.DoesNotContain(c.VariationId, entryIds);

                archive.DeleteArchiveEntry(c.CrossSellId);
                Assert.DoesNotContain(archive.GetArchives(), a => a.CatalogEntryId == c.CrossSellId);
            }
        }

        [Fact]
        public void The_indexing_search_set_of_a_catalog_is_read_in_pages()
        {
            using (var host = SmallCatalog.StartHost())
            {
                var c = SmallCatalog.Create(host);
                var system = host.Get<ICatalogSystem>();
                var set = Guid.NewGuid();
                Assert.Equal(3, system.StartFindItemsForIndexing(set, c.CatalogId, false, null, null));
                var first = system.ContinueFindItemsForIndexing(set, 0, 2);
                Assert.Equal(new[] { c.ProductId, c.VariationId }, first.CatalogEntry.Select(e => e.CatalogEntryId));
                Assert.Equal(2, first.CatalogItemSeo.Count);
                Assert.Equal(new[] { c.CrossSellId }, system.ContinueFindItemsForIndexing(set, 2, 2).CatalogEntry.Select(e => e.CatalogEntryId));
                Assert.Empty(system.ContinueFindItemsForIndexing(Guid.NewGuid(), 0, 2).CatalogEntry);
            }
        }

        [Fact]
        public void Content_guids_are_mapped_in_batches_and_an_entry_lists_the_price_details_of_its_variations()
        {
            using (var host = SmallCatalog.StartHost())
            {
                var c = SmallCatalog.Create(host);
                var references = host.Get<ReferenceConverter>();
#pragma warning disable CS0618
                var mapping = new CatalogGuidMapping(references, host.Get<ISynchronizedObjectInstanceCache>());
#pragma warning restore CS0618
                var links = new List<ContentReference>
                {
                    references.GetContentLink(c.ProductId, CatalogContentType.CatalogEntry, 0),
                    references.GetContentLink(c.SubNodeId, CatalogContentType.CatalogNode, 0),
                    references.GetContentLink(c.CatalogId, CatalogContentType.Catalog, 0),
                    references.GetContentLink(int.MaxValue - 1, CatalogContentType.CatalogEntry, 0)
                };
#pragma warning disable CS0618
                var guids = mapping.ResolveContentGuids(links);
#pragma warning restore CS0618
                var system = host.Get<ICatalogSystem>();
                Assert.Equal(system.GetCatalogEntryDto(c.ProductId).CatalogEntry[0].ContentGuid, guids[links[0].ID]);
                Assert.Equal(system.GetCatalogNodeDto(c.SubNodeId).CatalogNode[0].ContentGuid, guids[links[1].ID]);
                Assert.Equal(system.GetCatalogDto(c.CatalogId).Catalog[0].ContentGuid, guids[links[2].ID]);
                Assert.Equal(Guid.Empty, guids[links[3].ID]);

                var details = host.Get<IPriceDetailService>();
                Assert.Equal(new[] { 12.5m }, details.List(links[0]).Select(d => d.UnitPrice.Amount));
                int total;
                Assert.Equal(new[] { 9m }, details.List(links[1], new MarketId("US"), new PriceFilter(), 0, 10, out total).Select(d => d.UnitPrice.Amount));
                Assert.Equal(1, total);
                Assert.Empty(details.List(links[1], new MarketId("SE"), new PriceFilter(), 0, 10, out total));
            }
        }
    }
}
