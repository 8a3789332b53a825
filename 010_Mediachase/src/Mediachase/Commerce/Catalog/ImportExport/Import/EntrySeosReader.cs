/*
 * Turns the "Seo" children of an element into SEO rows for one catalog entry. Each parsed row is
 * matched against the stored SEO row for that entry and language. A language with no stored row is
 * validated and added as a new row. A stored row is merged with the imported values only when the
 * import overwrites, and is otherwise left alone.
 */
using System.Linq;
using System.Xml.Linq;
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Commerce.Catalog.Managers;
using Mediachase.Commerce.Extensions;

namespace Mediachase.Commerce.Catalog.ImportExport.Import
{
    internal class EntrySeosReader
    {
        private readonly CatalogImportContext _context;
        private readonly UriValidator _uriValidator;
        public EntrySeosReader(CatalogImportContext context, UriValidator uriValidator)
        {
            _context = context;
            _uriValidator = uriValidator;
        }

        public virtual void Read(XElement xSeoInfo, CatalogEntryDto.CatalogItemSeoDataTable table, ExistingEntriesLoader existingEntriesLoader, int catalogEntryId, string code)
        {
            foreach (var xSeo in xSeoInfo.GetChildren("Seo"))
            {
                var newRow = table.NewCatalogItemSeoRow();
                newRow.CatalogEntryId = catalogEntryId;
                newRow.LanguageCode = xSeo.Get("LanguageCode");
                newRow.Uri = xSeo.Get("Uri");
                // Optional values are set only when present, so an absent element leaves the new
                // row's column default.
                var keywords = xSeo.GetStringOrNull("Keywords");
                if (keywords != null)
                {
                    newRow.Keywords = keywords;
                }
                var description = xSeo.GetStringOrNull("Description");
                if (description != null)
                {
                    newRow.Description = description;
                }
                var title = xSeo.GetStringOrNull("Title");
                if (title != null)
                {
                    newRow.Title = title;
                }
                var uriSegment = xSeo.GetStringOrNull("UriSegment");
                if (uriSegment != null)
                {
                    newRow.UriSegment = uriSegment;
                }

                var existingRow = existingEntriesLoader.GetSeoRow(catalogEntryId, newRow.LanguageCode);
                if (existingRow == null)
                {
                    _uriValidator.ValidateSeoUri(newRow, code);
                    _uriValidator.ValidateUriSegment(newRow, code);
                    table.Rows.Add(newRow);
                }
                else if (_context.Overwrite)
                {
                    var languageCode = existingRow.LanguageCode;
                    var entryId = existingRow.CatalogEntryId;
                    // Skips the merge when the table already holds a row for this entry and
                    // language, compared case-insensitively. This happens, for example, when an
                    // earlier Seo element had the same language.
                    if (!table.Any(c => c.LanguageCode.Equals(languageCode, System.StringComparison.OrdinalIgnoreCase) && c.CatalogEntryId == entryId))
                    {
                        // Description, keywords and title are copied unconditionally. Uri and
                        // UriSegment replace the stored values only when the import supplies a
                        // non-empty value.
                        existingRow.CopyFrom(CatalogEntryDto.CatalogItemSeoRow.Properties.Description, newRow);
                        existingRow.CopyFrom(CatalogEntryDto.CatalogItemSeoRow.Properties.Keywords, newRow);
                        existingRow.CopyFrom(CatalogEntryDto.CatalogItemSeoRow.Properties.Title, newRow);

                        if (!string.IsNullOrEmpty(newRow.Uri))
                        {
                            existingRow.CopyFrom(CatalogEntryDto.CatalogItemSeoRow.Properties.Uri, newRow);
                        }

                        if (!string.IsNullOrEmpty(newRow.UriSegment))
                        {
                            existingRow.CopyFrom(CatalogEntryDto.CatalogItemSeoRow.Properties.UriSegment, newRow);
                        }

                        // Validation runs on the merged row, so it sees the stored URI values
                        // wherever the import left them empty.
                        _uriValidator.ValidateSeoUri(existingRow, code);
                        _uriValidator.ValidateUriSegment(existingRow, code);

                        // Copies the merged existing row into the table, keeping its row state.
                        table.ImportRow(existingRow);
                    }
                }
            }
        }
    }
}
