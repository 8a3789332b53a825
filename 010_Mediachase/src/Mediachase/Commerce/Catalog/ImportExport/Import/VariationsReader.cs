/*
 * Turns the Variation children of an imported entry's XML into rows of a VariationDataTable for
 * one catalog entry. Package, tax category, warehouse and merchant are given by name and resolved
 * to ids through lookup methods, each returning null when the name is empty or not found. If the
 * entry has no existing variation row, the new row is added. If it has one, that row is either
 * left untouched or, when overwrite is set, updated from the new row and imported into the table.
 * Read and the lookups are virtual, so subclasses can change how names resolve.
 */
using System;
using System.Data;
using System.Linq;
using System.Xml.Linq;
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Commerce.Catalog.Managers;
using Mediachase.Commerce.Extensions;
using Mediachase.Commerce.Inventory;
using Mediachase.Commerce.Orders.Managers;

namespace Mediachase.Commerce.Catalog.ImportExport.Import
{
    // forced to be internal just for now
    internal class VariationsReader
    {
        private readonly IWarehouseRepository _warehouseRepository;

        public VariationsReader(IWarehouseRepository warehouseRepository)
        {
            _warehouseRepository = warehouseRepository;
        }

        /// <summary>
        /// existingEntriesLoader is queried by catalogEntryId, so every Variation element under the
        /// same entry is compared against the same existing row.
        /// </summary>
        public virtual void Read(XElement xVariationInfo,
            CatalogEntryDto.VariationDataTable table, ExistingEntriesLoader existingEntriesLoader,
            int catalogEntryId,
            bool overwrite)
        {
            foreach (var xVariation in xVariationInfo.GetChildren("Variation"))
            {
                var variationRow = table.NewVariationRow();
                variationRow.CatalogEntryId = catalogEntryId;

                variationRow.MaxQuantity = xVariation.GetDecimal("MaxQuantity");
                variationRow.MinQuantity = xVariation.GetDecimal("MinQuantity");
                variationRow.Weight = xVariation.GetDoubleOrDefault("Weight");
                variationRow.Height = xVariation.GetDoubleOrDefault("Height");
                variationRow.Length = xVariation.GetDoubleOrDefault("Length");
                variationRow.Width = xVariation.GetDoubleOrDefault("Width");
                // Unresolved package, tax category and warehouse names are stored as 0 rather than
                // left unset.
                variationRow.PackageId = GetPackageId(xVariation.GetStringOrNull("PackageName")) ?? 0;
                variationRow.TaxCategoryId = GetTaxCategoryId(xVariation.GetStringOrNull("TaxCategoryName")) ?? 0;
                variationRow.WarehouseId = GetWarehouseId(xVariation.GetStringOrNull("WarehouseName")) ?? 0;
                variationRow.TrackInventory = xVariation.GetBoolOrDefault("TrackInventory");

                // Merchant is handled differently: when the name does not resolve, MerchantId is
                // not assigned and keeps the new row's default.
                var merchantId = GetMerchantId(xVariation.GetStringOrNull("MerchantName"));
                if (merchantId != null)
                {
                    variationRow.MerchantId = merchantId.Value;
                }

                var existingVariationRow = existingEntriesLoader.GetVariationRow(catalogEntryId);
                if (existingVariationRow == null)
                {
                    table.Rows.Add(variationRow);
                    continue;
                }

                // Without overwrite, an entry that already has a variation keeps its stored
                // values, and the parsed row is discarded.
                if (!overwrite) 
                    continue;

                // Only the listed columns are copied onto the existing row, so any other column it
                // holds keeps its stored value.
                existingVariationRow.CopyFrom(CatalogEntryDto.VariationRow.Properties.Length, variationRow);
                existingVariationRow.CopyFrom(CatalogEntryDto.VariationRow.Properties.ListPrice, variationRow);
                existingVariationRow.CopyFrom(CatalogEntryDto.VariationRow.Properties.MaxQuantity, variationRow);
                existingVariationRow.CopyFrom(CatalogEntryDto.VariationRow.Properties.MerchantId, variationRow);
                existingVariationRow.CopyFrom(CatalogEntryDto.VariationRow.Properties.MinQuantity, variationRow);
                existingVariationRow.CopyFrom(CatalogEntryDto.VariationRow.Properties.PackageId, variationRow);
                existingVariationRow.CopyFrom(CatalogEntryDto.VariationRow.Properties.TaxCategoryId, variationRow);
                existingVariationRow.CopyFrom(CatalogEntryDto.VariationRow.Properties.TrackInventory, variationRow);
                existingVariationRow.CopyFrom(CatalogEntryDto.VariationRow.Properties.WarehouseId, variationRow);
                existingVariationRow.CopyFrom(CatalogEntryDto.VariationRow.Properties.Height, variationRow);
                existingVariationRow.CopyFrom(CatalogEntryDto.VariationRow.Properties.Weight, variationRow);
                existingVariationRow.CopyFrom(CatalogEntryDto.VariationRow.Properties.Width, variationRow);
                // ImportRow adds a copy of the updated existing row, with its values and row
                // state, to the target table.
                table.ImportRow(existingVariationRow);
            }
        }

        [Obsolete("This method is no longer used. Use content API instead. Will remain at least until February 2020.")]
        protected virtual Guid? GetMerchantId(string name)
        {
            if (!string.IsNullOrEmpty(name))
            {
                var merchant = CatalogEntryManager.GetMerchants().Merchant.
                    FirstOrDefault(m => m.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
                if (merchant != null && merchant.MerchantId != Guid.Empty)
                {
                    return merchant.MerchantId;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the shipping package id only when the manager reports a positive id; zero or
        /// negative results become null.
        /// </summary>
        protected virtual int? GetPackageId(string name)
        {
            if (!string.IsNullOrEmpty(name))
            {
                var packageId = ShippingManager.GetShippingPackageIdByName(name);
                if (packageId > 0)
                {
                    return packageId;
                }
            }

            return null;
        }

        /// <summary>
        /// Takes the first tax category the name lookup returns and accepts it only if its id is
        /// positive.
        /// </summary>
        protected virtual int? GetTaxCategoryId(string name)
        {
            if (!string.IsNullOrEmpty(name))
            {
                var taxCategory = CatalogTaxManager.GetTaxCategoryByName(name).TaxCategory.FirstOrDefault();
                if (taxCategory != null && taxCategory.TaxCategoryId > 0)
                {
                    return taxCategory.TaxCategoryId;
                }
            }

            return null;
        }

        /// <summary>
        /// Scans all warehouses and matches the name with case-sensitive ordinal equality, so
        /// "Main" and "main" do not match.
        /// </summary>
        protected virtual int? GetWarehouseId(string name)
        {
            if (!string.IsNullOrEmpty(name))
            {
                var warehouse = _warehouseRepository.List().FirstOrDefault(w => w.Name.Equals(name));
                if (warehouse != null)
                {
                    return warehouse.WarehouseId;
                }
            }

            return null;
        }
    }
}
