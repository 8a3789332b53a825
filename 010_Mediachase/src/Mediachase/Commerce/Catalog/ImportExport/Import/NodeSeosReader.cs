/*
 * Reads the Seo children of one node's SEO element into a shared table of SEO rows. Duplicates are
 * skipped and existing rows are merged. Each Seo element fills a new row, and the optional text
 * fields are set only when the element is present. A row whose language and Uri already match a
 * row in the table, compared case-insensitively, only raises a warning. If the node's existing
 * rows have none for that language, the new row is validated and added. Under overwrite, the
 * existing row takes the imported fields and is validated and imported instead, unless the table
 * already holds a row for that language and node code.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Commerce.Extensions;

namespace Mediachase.Commerce.Catalog.ImportExport.Import
{
    internal class NodeSeosReader
    {
        private readonly CatalogImportContext _context;
        private readonly UriValidator _uriValidator;

        public NodeSeosReader(CatalogImportContext context, UriValidator uriValidator)
        {
            _context = context;
            _uriValidator = uriValidator;
        }

        public virtual void Read(XElement xSeoInfo, CatalogNodeDto.CatalogItemSeoDataTable table, CatalogNodeDto.CatalogItemSeoDataTable existingTable, int catalogNodeId, string code)
        {
            foreach (XElement xSeo in xSeoInfo.GetChildren("Seo"))
            {
                CatalogNodeDto.CatalogItemSeoRow seoRow = table.NewCatalogItemSeoRow();
                seoRow.CatalogNodeId = catalogNodeId;
                seoRow.LanguageCode = xSeo.Get("LanguageCode");
                seoRow.Uri = xSeo.Get("Uri");

                // A null result means the element is absent, so the column stays unset instead of
                // being given a value.
                string keywords = xSeo.GetStringOrNull("Keywords");
                if (keywords != null)
                {
                    seoRow.Keywords = keywords;
                }

                string description = xSeo.GetStringOrNull("Description");
                if (description != null)
                {
                    seoRow.Description = description;
                }

                string title = xSeo.GetStringOrNull("Title");
                if (title != null)
                {
                    seoRow.Title = title;
                }

                string uriSegment = xSeo.GetStringOrNull("UriSegment");
                if (uriSegment != null)
                {
                    seoRow.UriSegment = uriSegment;
                }

                // The lookup does not filter by node id, so a matching row taken from another node
                // also triggers the warning. The warning then names the node of that earlier row.
                CatalogNodeDto.CatalogItemSeoRow existingSeoInsideXml = table.FirstOrDefault(x => string.Equals(x.LanguageCode, seoRow.LanguageCode, StringComparison.OrdinalIgnoreCase) && string.Equals(x.Uri, seoRow.Uri, StringComparison.OrdinalIgnoreCase));
                if (existingSeoInsideXml != null)
                {
                    _context.ProgressManager.OnWarning($"Importing catalog has duplicated SEO Uri {existingSeoInsideXml.Uri} in language {existingSeoInsideXml.LanguageCode} for node {existingSeoInsideXml.CatalogNodeRow.Code}", ImportSteps.StartImportNodes);
                    continue;
                }

                // existingTable may be null, and then every row counts as new. Matching uses the
                // language only, so an existing row's Uri can be replaced.
                CatalogNodeDto.CatalogItemSeoRow existingSeoRow = existingTable?.FirstOrDefault(x => string.Equals(x.LanguageCode, seoRow.LanguageCode, StringComparison.OrdinalIgnoreCase));
                if (existingSeoRow == null)
                {
                    // Only rows that actually enter the table are validated; skipped duplicates
                    // never are.
                    _uriValidator.ValidateSeoUri(seoRow, code);
                    _uriValidator.ValidateUriSegment(seoRow, code);
                    table.Rows.Add(seoRow);
                }
                else if (_context.Overwrite && !table.Any(c => c.LanguageCode.Equals(existingSeoRow.LanguageCode, StringComparison.OrdinalIgnoreCase) && c.CatalogNodeRow.Code.Equals(existingSeoRow.CatalogNodeRow.Code, StringComparison.OrdinalIgnoreCase)))
                {
                    // Example: two Seo elements for "en" with different Uris. The first updates
                    // the existing "en" row and imports it. The second passes the duplicate check,
                    // but the table now has an "en" row for this node code, so it is skipped
                    // without a warning.
                    existingSeoRow.CopyFrom(CatalogNodeDto.CatalogItemSeoRow.Properties.Description, seoRow);
                    existingSeoRow.CopyFrom(CatalogNodeDto.CatalogItemSeoRow.Properties.Keywords, seoRow);
                    existingSeoRow.CopyFrom(CatalogNodeDto.CatalogItemSeoRow.Properties.Title, seoRow);
                    existingSeoRow.CopyFrom(CatalogNodeDto.CatalogItemSeoRow.Properties.Uri, seoRow);
                    existingSeoRow.CopyFrom(CatalogNodeDto.CatalogItemSeoRow.Properties.UriSegment, seoRow);
                    _uriValidator.ValidateSeoUri(existingSeoRow, code);
                    _uriValidator.ValidateUriSegment(existingSeoRow, code);
                    // The updated existing row is copied into the table with its row state, so it
                    // is saved as an update.
                    table.ImportRow(existingSeoRow);
                }
            }
        }
    }
}
