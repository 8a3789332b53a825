/*
 * Reads a catalog element from XML and merges it into the stored catalogs, then saves the result.
 * Read takes the root element's attributes, then the optional Guid, MetaData and Languages
 * children in that order. It then matches the catalog against stored catalogs by name, or by
 * content guid, and either overwrites the stored row or adds a new one. Language rows come from a
 * legacy comma-separated attribute and from Languages elements. Every language, plus the default
 * language, is recorded in the shared import context and enabled as a language branch. The catalog
 * is saved through ICatalogSystem, and the resulting CatalogId is written back to the context for
 * later import steps.
 */
using System;
using System.Data;
using System.Linq;
using System.Xml;
using Mediachase.BusinessFoundation.Data.Business;
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Commerce.Catalog.Managers;
using Mediachase.Commerce.Extensions;
using Mediachase.MetaDataPlus.Configurator;
using EPiServer.DataAbstraction;
using EPiServer.ServiceLocation;

namespace Mediachase.Commerce.Catalog.ImportExport.Import
{
    internal class CatalogReader
    {
        private readonly ICatalogSystem _catalogSystem;
        private readonly CatalogImportContext _context;
        private readonly UriValidator _uriValidator;
        private readonly ContentGuidToContentIdMap _contentGuidToContentIdMap;
        private readonly MetaDataReader _metaDataReader;

        public CatalogReader(CatalogImportContext context, ICatalogSystem catalogSystem, UriValidator uriValidator,
            ContentGuidToContentIdMap contentGuidToContentIdMap, MetaDataReader metaDataReader)
        {
            _catalogSystem = catalogSystem;
            _context = context;
            _uriValidator = uriValidator;
            _contentGuidToContentIdMap = contentGuidToContentIdMap;
            _metaDataReader = metaDataReader;
        }

        public void Read(XmlReader reader)
        {
            _context.ProgressManager.OnEvent("Start importing catalog properties", ImportSteps.StartImportCatalogProperties);
            var dto = new CatalogDto();
            var catalogRow = ReadCatalogRow(reader, dto);

            AddCurrencyIfMissing(catalogRow.DefaultCurrency);

            // The attribute has to be read here, while the reader is still on the catalog element,
            // because the Read call below moves past it.
            var languages = reader.GetAttribute("languages");

            // Backward compatibility for reading Guids of catalogs that does not contain this information
            var guidHasImported = false;
            if (reader.Read() && reader.At("Guid"))
            {
                // A guid from the file replaces the random one that ReadCatalogRow assigned. The
                // flag allows UpdateExistingCatalogRow to copy it onto a matching stored catalog.
                catalogRow.ContentGuid = new Guid(reader.ReadString());
                guidHasImported = true;
                reader.Read();
            }

            // catalog meta data aka "content type"
            if (reader.At("MetaData"))
            {
                var metadataName = ReadMetaData(reader);

                // if content type (content model) is not provided, fallback to "CatalogContent" content type
                metadataName = string.IsNullOrEmpty(metadataName) ? "CatalogContent" : metadataName;

                // The MetaData element's class id takes precedence over the one resolved from
                // attributes in ReadCatalogRow.
                catalogRow.MetaClassId = _metaDataReader.LoadMetaClassIdByName(metadataName);

                reader.Read();
            }

            var existingDto = _catalogSystem.GetCatalogDto();

            // Lookup runs after the Guid element is read, so a catalog whose name changed can
            // still be matched by its imported guid.
            var existingCatalog = GetExistingCatalogRow(existingDto, catalogRow);

            if (existingCatalog != null)
                catalogRow = UpdateExistingCatalogRow(dto, catalogRow, existingCatalog, guidHasImported);
            else
                dto.Catalog.AddCatalogRow(catalogRow);

            // Legacy languages are added before the Languages element is read, and both can add
            // rows to the same dto.
            ReadLanguagesLegacy(languages, dto, existingDto, catalogRow.CatalogId);
            if (reader.At("Languages"))
            {
                ReadLanguages(reader, dto, existingDto, catalogRow);
            }

            foreach (var language in dto.CatalogLanguage.Select(x => x.LanguageCode))
            {
                _context.CatalogLanguages.Add(language);
            }
            // The default language is recorded even if no language row names it.
            _context.CatalogLanguages.Add(dto.Catalog.First().DefaultLanguage);

            SyncLanguageBranches(dto);

            // Language branches are created or enabled before the catalog is saved.
            _catalogSystem.SaveCatalog(dto);

            _context.CatalogId = catalogRow.CatalogId;

            _context.ProgressManager.OnEvent("Finished importing catalog properties", ImportSteps.EndImportCatalogProperties);
        }

        protected virtual void AddCurrencyIfMissing(string defaultCurrency)
        {
            // The currency data returned by the manager is copied before a row is added, and it is
            // saved only when no row matches the code. The new row uses the code as both its code
            // and its name.
            var currencyDto = (CurrencyDto)CurrencyManager.GetCurrencyByCurrency(new Currency(defaultCurrency)).Copy();
            if (currencyDto.Currency.Rows.Count == 0)
            {
                currencyDto.Currency.AddCurrencyRow(defaultCurrency, defaultCurrency, DateTime.Now);
                CurrencyManager.SaveCurrency(currencyDto);
            }
        }

        protected virtual void SyncLanguageBranches(CatalogDto dto)
        {
            ILanguageBranchRepository languageBranchRepository;
            // Nothing is synced if no language branch repository is registered with the service
            // locator.
            if (ServiceLocator.Current.TryGetExistingInstance(out languageBranchRepository) && languageBranchRepository != null)
            {
                foreach (CatalogDto.CatalogLanguageRow languageRow in dto.CatalogLanguage.Rows)
                {
                    var branch = languageBranchRepository.Load(languageRow.LanguageCode);
                    if (branch == null)
                    {
                        branch = new LanguageBranch(languageRow.LanguageCode);
                        languageBranchRepository.Save(branch);
                    }
                    else
                    {
                        if (!branch.Enabled)
                        {
                            // A writable clone is made and then enabled and saved. A branch that
                            // already exists and is enabled is left as it is.
                            branch = branch.CreateWritableClone();
                            branch.Enabled = true;
                            languageBranchRepository.Save(branch);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds a catalog row from the current element's attributes. The row is created by the
        /// table but not added to it, so the caller decides whether to add it or merge it into a
        /// stored row.
        /// </summary>
        private CatalogDto.CatalogRow ReadCatalogRow(XmlReader reader, CatalogDto dto)
        {
            var catalogRow = dto.Catalog.NewCatalogRow();
            
            catalogRow.Name = reader.GetAttribute("name");
            var startDate = reader.GetDateTimeUtcOrNull("startDate");
            if (!startDate.HasValue)
            {
                // A missing or unparsable start or end date stops the whole import with an
                // ImportExportException.
                throw new ImportExportException("The catalog '" + catalogRow.Name + "' has invalid start date. Please set the correct start date and try again!");
            }

            var endDate = reader.GetDateTimeUtcOrNull("endDate");
            if (!endDate.HasValue)
            {
                throw new ImportExportException("The catalog '" + catalogRow.Name + "' has invalid end date. Please set the correct end date and try again!");
            }

            catalogRow.StartDate = startDate.Value;
            catalogRow.EndDate = endDate.Value.ToUniversalTime();
            catalogRow.WeightBase = string.Empty;
            catalogRow.LengthBase = string.Empty;
            catalogRow.Created = DateTime.UtcNow;
            catalogRow.IsPrimary = false;
            catalogRow.ContentGuid = Guid.NewGuid(); // Legacy XMLs might not contain the Guid value, make sure a new one is assigned

            catalogRow.Modified = reader.GetDateTimeUtcOrNow("lastmodified");
            catalogRow.DefaultCurrency = reader.GetAttribute("defaultCurrency");
            catalogRow.WeightBase = reader.GetAttribute("weightBase");
            catalogRow.LengthBase = reader.GetAttribute("lengthBase") ?? string.Empty;
            catalogRow.DefaultLanguage = reader.GetAttribute("defaultLanguage");
            catalogRow.SortOrder = reader.GetIntOrDefault("sortOrder");
            catalogRow.IsActive = reader.GetBoolOrDefault("isActive");

            try
            {
                // A non-zero metaClassId attribute wins. Otherwise the id of the CatalogContent
                // meta class is used, or 0 if that class cannot be loaded. If loading throws,
                // MetaClassId keeps whatever value the new row had.
                catalogRow.MetaClassId = reader.GetIntOrDefault("metaClassId") != 0
                    ? reader.GetIntOrDefault("metaClassId")
                    : MetaClass.Load(CatalogContext.MetaDataContext, "CatalogContent")?.Id ?? 0;
            }
            catch (Exception)
            {
                // ignoring exception in case there is no CatalogContent metaclass
            }
            return catalogRow;
        }
       
        /// <summary>
        /// Walks the children of Languages as a small state machine. A Language start tag creates a
        /// fresh row, LanguageCode and UriSegment children fill it in, and the Language end tag
        /// commits it. A language already stored for this catalog, matched case-insensitively, is
        /// imported and only its code and URI segment are overwritten. A new language gets the
        /// catalog's id. Either way the URI segment is validated against the catalog name.
        /// </summary>
        private void ReadLanguages(XmlReader reader, CatalogDto dto, CatalogDto existingDto, CatalogDto.CatalogRow catalogRow)
        {
            CatalogDto.CatalogLanguageRow languageRow = null;

            while (reader.Read() && !reader.EOF)
            {
                if (reader.AtEnd("Languages"))
                {
                    break;
                }

                if (reader.IsStartElement("Language"))
                {
                    languageRow = dto.CatalogLanguage.NewCatalogLanguageRow();
                    
                }

                if (reader.AtEnd("Language"))
                {
                    var catalogId = dto.Catalog[0].CatalogId;
                    var languageToAdd = existingDto.CatalogLanguage.FirstOrDefault(x => String.Equals(x.LanguageCode, languageRow.LanguageCode, StringComparison.OrdinalIgnoreCase) && x.CatalogId == catalogId);

                    if (languageToAdd == null)
                    {
                        languageRow.CatalogId = catalogRow.CatalogId;
                        _uriValidator.ValidateUriSegment(languageRow, catalogRow.Name);
                        dto.CatalogLanguage.Rows.Add(languageRow);
                    }
                    else
                    {
                        dto.CatalogLanguage.ImportRow(languageToAdd);
                        var catalogLanguageRow = dto.CatalogLanguage[dto.CatalogLanguage.Count - 1];
                        catalogLanguageRow.CopyFrom(CatalogDto.CatalogLanguageRow.Properties.LanguageCode, languageRow);
                        catalogLanguageRow.CopyFrom(CatalogDto.CatalogLanguageRow.Properties.UriSegment, languageRow);
                        _uriValidator.ValidateUriSegment(catalogLanguageRow, catalogRow.Name);
                    }
                }

                if (!reader.IsEmptyElement && languageRow != null)
                {
                    if (reader.At("LanguageCode"))
                    {
                        languageRow.LanguageCode = reader.ReadString();
                    }

                    if (reader.At("UriSegment"))
                    {
                        var uriSegment = reader.ReadString();
                        // An empty UriSegment is skipped, so the row keeps its existing or default
                        // segment.
                        if (!string.IsNullOrEmpty(uriSegment))
                        {
                            languageRow.UriSegment = uriSegment;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the text of the last non-empty Name element seen before the MetaData or
        /// MetaClass end tag. It returns an empty string when there is none, which makes the caller
        /// fall back to CatalogContent.
        /// </summary>
        private static string ReadMetaData(XmlReader reader)
        {
            var metadataName = "";
            while (reader.Read() && !reader.EOF)
            {
                if (reader.AtEnd("MetaData") || reader.AtEnd("MetaClass"))
                {
                    break;
                }

                if (!reader.IsEmptyElement && reader.At("Name"))
                {
                    metadataName = reader.ReadString();
                }
            }
            return metadataName;
        }

        private void ReadLanguagesLegacy(string languages, CatalogDto dto, CatalogDto existingDto, int catalogId)
        {
            // Backward compatibility for catalogs without independent language support
            if (languages == null) return;

            // Codes are split on commas without trimming, so "en,sv" gives rows for "en" and "sv"
            // but "en, sv" gives " sv".
            var languageArray = languages.Split(',');

            for (var i = 0; i < languageArray.Length; i++)
            {
                var language = languageArray[i];
                var existingLanguageRows = existingDto.CatalogLanguage.Select(
                    string.Format("LanguageCode LIKE '{0}' AND CatalogId = '{1}'", language.Replace("'", "''"), catalogId));

                CatalogDto.CatalogLanguageRow languageRow;

                if (existingLanguageRows.Length > 0)
                {
                    languageRow = existingDto.CatalogLanguage.First(x => String.Equals(x.LanguageCode, language.Replace("'", "''"), StringComparison.OrdinalIgnoreCase) && x.CatalogId == catalogId);
                    dto.CatalogLanguage.ImportRow(languageRow);
                }
                else
                {
                    languageRow = dto.CatalogLanguage.NewCatalogLanguageRow();
                    languageRow.LanguageCode = language;
                    languageRow.CatalogId = catalogId;
                    dto.CatalogLanguage.AddCatalogLanguageRow(languageRow);
                }
            }
        }

        /// <summary>
        /// Without Overwrite, finding a name or guid match is an error. With Overwrite, the listed
        /// fields, and the guid when one was imported, are copied onto the stored row, which is
        /// then imported into the dto. The Catalog table of dto is still empty at this point, so
        /// index 0 is that imported copy.
        /// </summary>
        private CatalogDto.CatalogRow UpdateExistingCatalogRow(CatalogDto dto, CatalogDto.CatalogRow row, CatalogDto.CatalogRow existingCatalogRow, bool updateGuid)
        {
            if (_context.Overwrite)
            {
                existingCatalogRow.CopyFrom(CatalogDto.CatalogRow.Properties.Name, row);
                existingCatalogRow.CopyFrom(CatalogDto.CatalogRow.Properties.StartDate, row);
                existingCatalogRow.CopyFrom(CatalogDto.CatalogRow.Properties.EndDate, row);
                existingCatalogRow.CopyFrom(CatalogDto.CatalogRow.Properties.DefaultCurrency, row);
                existingCatalogRow.CopyFrom(CatalogDto.CatalogRow.Properties.WeightBase, row);
                existingCatalogRow.CopyFrom(CatalogDto.CatalogRow.Properties.LengthBase, row);
                existingCatalogRow.CopyFrom(CatalogDto.CatalogRow.Properties.DefaultLanguage, row);
                existingCatalogRow.CopyFrom(CatalogDto.CatalogRow.Properties.SortOrder, row);
                existingCatalogRow.CopyFrom(CatalogDto.CatalogRow.Properties.IsActive, row);
                existingCatalogRow.CopyFrom(CatalogDto.CatalogRow.Properties.IsPrimary, row);
                if (updateGuid)
                {
                    existingCatalogRow.CopyFrom(CatalogDto.CatalogRow.Properties.ContentGuid, row);
                }

                // The modified date from the file is applied only when the copies actually changed
                // the row.
                if (existingCatalogRow.RowState == DataRowState.Modified)
                    existingCatalogRow.Modified = row.Modified;

                dto.Catalog.ImportRow(existingCatalogRow);
            }
            else
                throw new ImportExportException("Catalog with name '" + row.Name + "' already exists;");

            return dto.Catalog[0];
        }

        private CatalogDto.CatalogRow GetExistingCatalogRow(CatalogDto existingDto, CatalogDto.CatalogRow row)
        {
            // The name match is exact and case-sensitive.
            var existing = existingDto.Catalog.FirstOrDefault(x => x.Name.Equals(row.Name));

            // The guid is checked only when the content id map knows a content id for it, that is,
            // when the id is greater than zero.
            if (existing == null && _contentGuidToContentIdMap.GetContentIdByContentGuid(row.ContentGuid) > 0)
            {
                existing = existingDto.Catalog.FirstOrDefault(x => x.ContentGuid.Equals(row.ContentGuid));
            }

            return existing;
        }
    }
}
