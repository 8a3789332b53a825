/*
 * Checks SEO and catalog language rows for a missing URI or URI segment and reports each gap as a
 * progress warning. It never alters a row and never stops the import. Each overload reports under
 * the import step of its row kind: entries, nodes or catalog properties.
 */
using Mediachase.Commerce.Catalog.Dto;

namespace Mediachase.Commerce.Catalog.ImportExport.Import
{
    internal class UriValidator
    {
        private readonly ImportExportProgressManager _progressManager;

        private const string UriColumnName = "Uri";

        private const string UriSegmentColumnName = "UriSegment";

        public UriValidator(ImportExportProgressManager progressManager)
        {
            _progressManager = progressManager;
        }

        public void ValidateSeoUri(CatalogEntryDto.CatalogItemSeoRow entrySeoRow, string parentCode)
        {
            // IsNull is tested before the typed Uri property is read; in a typed data set, reading
            // a DBNull column through its property throws. A null, empty or whitespace Uri warns.
            if (entrySeoRow == null || entrySeoRow.IsNull(UriColumnName) || string.IsNullOrWhiteSpace(entrySeoRow.Uri))
                _progressManager.OnWarning("Uri for the entry with code='" + parentCode + "' is not set and it will be generated automatically", ImportSteps.StartImportEntries);
        }

        public void ValidateUriSegment(CatalogEntryDto.CatalogItemSeoRow entrySeoRow, string parentCode)
        {
            // Trim().Equals(string.Empty) treats a segment of only spaces, such as "   ", as not
            // set. The IsNull check before it keeps UriSegment from being read when the column
            // holds DBNull.
            if (entrySeoRow == null || entrySeoRow.IsNull(UriSegmentColumnName) || entrySeoRow.UriSegment.Trim().Equals(string.Empty))
                _progressManager.OnWarning("Uri segment for the entry with code='" + parentCode + "' is not set", ImportSteps.StartImportEntries);
        }

        public void ValidateSeoUri(CatalogNodeDto.CatalogItemSeoRow nodeSeoRow, string parentCode)
        {
            if (nodeSeoRow == null || nodeSeoRow.IsNull(UriColumnName) || string.IsNullOrWhiteSpace(nodeSeoRow.Uri))
                _progressManager.OnWarning("Uri for the node with code='" + parentCode + "' is not set and it will be generated automatically", ImportSteps.StartImportNodes);
        }

        public void ValidateUriSegment(CatalogNodeDto.CatalogItemSeoRow nodeSeoRow, string parentCode)
        {
            if (nodeSeoRow == null || nodeSeoRow.IsNull(UriSegmentColumnName) || nodeSeoRow.UriSegment.Trim().Equals(string.Empty))
                _progressManager.OnWarning("Uri segment for the node with code='" + parentCode + "' is not set", ImportSteps.StartImportNodes);
        }

        /// <summary>
        /// Same segment check for a catalog language row, with the catalog's name in the warning
        /// instead of a code.
        /// </summary>
        public void ValidateUriSegment(CatalogDto.CatalogLanguageRow catalogLanguageRow, string parentName)
        {
            if (catalogLanguageRow == null || catalogLanguageRow.IsNull(UriSegmentColumnName) || catalogLanguageRow.UriSegment.Trim().Equals(string.Empty))
                _progressManager.OnWarning("Uri segment for the catalog with name='" + parentName + "' is not set", ImportSteps.StartImportCatalogProperties);
        }
    }
}
