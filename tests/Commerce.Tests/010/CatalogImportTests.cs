using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using EPiServer.Security;
using Mediachase.Commerce;
using Mediachase.Commerce.BackgroundTasks;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Commerce.Catalog.ImportExport;
using Mediachase.Commerce.Catalog.ImportExport.Import;
using Mediachase.Commerce.Catalog.Managers;
using Mediachase.Commerce.Inventory;
using Mediachase.Commerce.Markets;
using Mediachase.MetaDataPlus;
using Mediachase.MetaDataPlus.Configurator;
using Mediachase.MetaDataPlus.Internal;
using Xunit;

namespace Commerce.Tests.Part010
{
    /// <summary>
    /// The catalog import job on the database stand-in, with a file of the meta data scheme and the dictionaries that
    /// are stored outside the catalog context (meta classes, markets, warehouses, tax categories).
    /// </summary>
    [Collection("ServiceLocator")]
    public class CatalogImportTests
    {
        [Fact]
        public void The_import_job_stores_the_meta_classes_markets_warehouses_and_tax_categories_of_a_catalog_file_and_merges_a_second_run()
        {
            using (var host = new CommerceDatabaseHost("ReadWrite"))
            {
                string s = Guid.NewGuid().ToString("N").Substring(0, 6);
                string folder = Path.Combine(Path.GetTempPath(), "import-" + s);
                Directory.CreateDirectory(folder);
                string file = Path.Combine(folder, ImportJob.DefaultXmlFileInZip);
                try
                {
                    File.WriteAllText(file, $@"<?xml version=""1.0"" encoding=""utf-8""?>
<Catalogs Version=""1.0"">
  <MetaDataScheme>
    <MetaDataPlusBackup>
      <MetaClass><Namespace>Mediachase.Commerce.Catalog.User</Namespace><Name>Wine{s}</Name><TableName>Wine{s}</TableName></MetaClass>
      <MetaField><Namespace>Mediachase.Commerce.Catalog</Namespace><Name>Vintage{s}</Name><DataType>Integer</DataType><AllowNulls>true</AllowNulls><Owner>Wine{s}</Owner></MetaField>
    </MetaDataPlusBackup>
  </MetaDataScheme>
  <Dictionaries>
    <Markets>
      <Market>
        <MarketId>IM{s}</MarketId><IsEnabled>true</IsEnabled><MarketName>Import market</MarketName>
        <DefaultCurrency>EUR</DefaultCurrency><DefaultLanguage>de</DefaultLanguage>
        <Currencies><Currency>EUR</Currency><Currency>CHF</Currency></Currencies>
        <Languages><Language>de</Language></Languages>
        <Countries><Country>DEU</Country><Country>CHE</Country></Countries>
      </Market>
    </Markets>
    <Warehouses>
      <Warehouse><Code>WH{s}</Code><Name>Berlin</Name><IsActive>true</IsActive><City>Berlin</City><CountryCode>DEU</CountryCode></Warehouse>
      <Warehouse><Code>WZ{s}</Code><Name>Zurich</Name><IsActive>true</IsActive><IsPickupLocation>true</IsPickupLocation></Warehouse>
    </Warehouses>
    <TaxCategories>
      <TaxCategory><Name>Books {s}</Name></TaxCategory>
    </TaxCategories>
  </Dictionaries>
</Catalogs>");
                    var messages = new List<IBackgroundTaskMessage>();
                    Assert.True(new ImportJob(file, false).Execute(messages.Add, CancellationToken.None));
                    Assert.NotEmpty(messages);

                    Assert.Equal(new[] { "Vintage" + s }, MetaClass.Load(CatalogContext.MetaDataContext, "Wine" + s).MetaFields.Select(f => f.Name));
                    var market = host.Get<IMarketService>().GetMarket(new MarketId("IM" + s));
                    Assert.Equal("Import market", market.MarketName);
                    Assert.Equal(new[] { "CHF", "EUR" }, market.Currencies.Select(c => c.CurrencyCode).OrderBy(c => c));
                    Assert.Equal(new[] { "CHE", "DEU" }, market.Countries.OrderBy(c => c));
                    var warehouses = host.Get<IWarehouseRepository>();
                    var berlin = warehouses.Get("WH" + s);
                    Assert.Equal("Berlin", berlin.ContactInformation.City);
                    Assert.True(berlin.IsFulfillmentCenter);
                    Assert.True(warehouses.Get("WZ" + s).IsPickupLocation);
                    Assert.Equal(1, CatalogTaxManager.GetTaxCategoryByName("Books " + s).TaxCategory.Count);

                    // A second run adds to the market what the file names anew and keeps what it had.
                    File.WriteAllText(file, $@"<?xml version=""1.0"" encoding=""utf-8""?>
<Catalogs Version=""1.0"">
  <Dictionaries>
    <Markets>
      <Market><MarketId>IM{s}</MarketId><IsEnabled>false</IsEnabled><MarketName>Renamed</MarketName><DefaultCurrency>EUR</DefaultCurrency><DefaultLanguage>de</DefaultLanguage><Countries><Country>AUT</Country></Countries></Market>
    </Markets>
    <Warehouses>
      <Warehouse><Code>WH{s}</Code><Name>Berlin Mitte</Name><IsActive>true</IsActive></Warehouse>
    </Warehouses>
  </Dictionaries>
</Catalogs>");
                    Assert.True(new ImportJob(file, false).Execute(messages.Add, CancellationToken.None));
                    market = host.Get<IMarketService>().GetMarket(new MarketId("IM" + s));
                    Assert.Equal("Renamed", market.MarketName);
                    Assert.True(market.IsEnabled);
                    Assert.Equal(new[] { "AUT", "CHE", "DEU" }, market.Countries.OrderBy(c => c));
                    Assert.Equal("Berlin Mitte", warehouses.Get("WH" + s).Name);
                    Assert.Equal(berlin.WarehouseId, warehouses.Get("WH" + s).WarehouseId);
                    Assert.True(File.Exists(file));
                }
                finally
                {
                    Directory.Delete(folder, true);
                }
            }
        }

        [Fact]
        public void The_import_job_stores_a_catalog_that_the_catalog_system_reads_back_merges_it_when_overwriting_and_refuses_it_otherwise()
        {
            using (var host = SmallCatalog.StartHost())
            {
                string s = Guid.NewGuid().ToString("N").Substring(0, 6);
                string folder = Path.Combine(Path.GetTempPath(), "import-" + s);
                Directory.CreateDirectory(folder);
                string file = Path.Combine(folder, ImportJob.DefaultXmlFileInZip);
                string Catalog(string currency, string languages) => $@"<?xml version=""1.0"" encoding=""utf-8""?>
<Catalogs Version=""1.0"">
  <Catalog name=""Imported {s}"" startDate=""2020-01-01 00:00:00Z"" endDate=""2070-01-01 00:00:00Z"" defaultCurrency=""{currency}"" weightBase=""kg""
      lengthBase=""cm"" defaultLanguage=""en"" sortOrder=""0"" isActive=""True"" languages=""{languages}"">
    <Guid>{Guid.NewGuid()}</Guid>
  </Catalog>
</Catalogs>";
                try
                {
                    File.WriteAllText(file, Catalog("EUR", "en"));
                    var messages = new List<IBackgroundTaskMessage>();
                    Assert.True(new ImportJob(file, false).Execute(messages.Add, CancellationToken.None));
                    var system = host.Get<ICatalogSystem>();
                    var catalog = system.GetCatalogDto().Catalog.Single(c => c.Name == "Imported " + s);
                    Assert.Equal("EUR", catalog.DefaultCurrency);
                    Assert.Equal(new[] { "en" }, system.GetCatalogDto(catalog.CatalogId).CatalogLanguage.Select(l => l.LanguageCode));

                    // Overwriting, a second run updates the catalog of the same name and adds the languages it names anew.
                    File.WriteAllText(file, Catalog("USD", "en,sv"));
                    Assert.True(new ImportJob(file, true).Execute(messages.Add, CancellationToken.None));
                    var merged = system.GetCatalogDto(catalog.CatalogId);
                    Assert.Equal("USD", merged.Catalog.Single().DefaultCurrency);
                    Assert.Equal(new[] { "en", "sv" }, merged.CatalogLanguage.Select(l => l.LanguageCode).OrderBy(l => l));
                    Assert.Single(system.GetCatalogDto().Catalog, c => c.Name == "Imported " + s);

                    Assert.Throws<ImportExportException>(() => new ImportJob(file, false).Execute(messages.Add, CancellationToken.None));
                }
                finally
                {
                    Directory.Delete(folder, true);
                }
            }
        }

        private static string EntryMetaData(string s, string sheetFile) => $@"<MetaData><MetaClass><Name>Wine{s}</Name></MetaClass><MetaFields>
  <MetaField><Name>Title{s}</Name><Type>ShortString</Type><Data language=""en"" value=""Red"" /><Data language=""sv"" value=""Röd"" /></MetaField>
  <MetaField><Name>Label{s}</Name><Type>StringDictionary</Type><Data language=""en""><Item key=""grape"" value=""Merlot"" /><Item key=""year"" value=""2019"" /></Data></MetaField>
  <MetaField><Name>Sheet{s}</Name><Type>File</Type><FileData language=""en""><Name>sheet.txt</Name><ContentType>text/plain</ContentType><DiskFileName>{sheetFile}</DiskFileName></FileData></MetaField>
</MetaFields></MetaData>";

        [Fact]
        public void The_imports_meta_data_reader_saves_an_entrys_fields_in_each_language_with_a_string_dictionary_and_a_file_and_reads_them_again()
        {
            using (var host = new CommerceDatabaseHost("ReadWrite"))
            {
                string s = Guid.NewGuid().ToString("N").Substring(0, 6);
                string folder = Path.Combine(Path.GetTempPath(), "import-" + s);
                Directory.CreateDirectory(folder);
                try
                {
                    File.WriteAllText(Path.Combine(folder, "sheet.txt"), "Merlot, dry");
                    string Field(string name, MetaDataType type, bool multiLanguage) => $"<MetaField><Namespace>Mediachase.Commerce.Catalog</Namespace><Name>{name}{s}</Name>" +
                        $"<DataType>{type}</DataType><AllowNulls>true</AllowNulls><MultiLanguageValue>{multiLanguage}</MultiLanguageValue><Owner>Wine{s}</Owner></MetaField>";
                    new MetaInstaller().Restore(CatalogContext.MetaDataContext, $"<MetaClass><Namespace>Mediachase.Commerce.Catalog.User</Namespace><Name>Wine{s}</Name><TableName>Wine{s}</TableName></MetaClass>" +
                        Field("Title", MetaDataType.ShortString, true) + Field("Label", MetaDataType.StringDictionary, false) + Field("Sheet", MetaDataType.File, false));
                    int classId = MetaClass.Load(CatalogContext.MetaDataContext, "Wine" + s).Id;
                    var entry = new CatalogEntryDto().CatalogEntry.NewCatalogEntryRow();
                    entry.CatalogEntryId = new Random().Next(1000, int.MaxValue);
                    entry.IsActive = true;
                    entry.StartDate = DateTime.UtcNow;
                    entry.EndDate = DateTime.UtcNow.AddYears(1);
                    var context = new CatalogImportContext(folder, null, true, null);
                    context.CatalogLanguages.Add("en");
                    context.CatalogLanguages.Add("sv");
                    var reader = new MetaDataReader(host.Get<CatalogMetaObjectRepository>(), host.Get<IPrincipalAccessor>());

                    var read = reader.ReadEntryMetaData(XElement.Parse(EntryMetaData(s, "sheet.txt")), entry, context);
                    reader.AcceptChanges(read.ToDictionary(x => x.Key, x => (IList<MetaObject>)new List<MetaObject> { x.Value }));

                    var stored = reader.LoadMetaObjects(context.CatalogLanguages, entry.CatalogEntryId, classId);
                    Assert.Equal("Red", stored["en"]["Title" + s]);
                    Assert.Equal("Röd", stored["sv"]["Title" + s]);
                    var label = (MetaStringDictionary)stored["sv"]["Label" + s];
                    Assert.Equal("Merlot", label["grape"]);
                    Assert.Equal("2019", label["year"]);
                    var sheet = (MetaFile)stored["en"]["Sheet" + s];
                    Assert.Equal("sheet.txt", sheet.Name);
                    Assert.Equal("text/plain", sheet.ContentType);
                    Assert.Equal("Merlot, dry", System.Text.Encoding.UTF8.GetString(sheet.Buffer));

                    // A second run replaces the dictionary's items and keeps the file that it does not name.
                    read = reader.ReadEntryMetaData(XElement.Parse(EntryMetaData(s, "sheet.txt").Replace(@"<Item key=""year"" value=""2019"" />", "")
                        .Replace("Merlot", "Syrah").Replace(@"<MetaField><Name>Sheet", "<Skipped><Name>Sheet").Replace("</FileData></MetaField>", "</FileData></Skipped>")), entry, context);
                    reader.AcceptChanges(read.ToDictionary(x => x.Key, x => (IList<MetaObject>)new List<MetaObject> { x.Value }));
                    stored = reader.LoadMetaObjects(new[] { "en" }, entry.CatalogEntryId, classId);
                    label = (MetaStringDictionary)stored["en"]["Label" + s];
                    Assert.Equal(new[] { "grape=Syrah" }, label.Cast<System.Collections.DictionaryEntry>().Select(e => e.Key + "=" + e.Value));
                    Assert.Equal("sheet.txt", ((MetaFile)stored["en"]["Sheet" + s]).Name);

                    // A file named outside the import folder is refused before anything is read from it.
                    Assert.Throws<InvalidOperationException>(() => reader.ReadEntryMetaData(XElement.Parse(EntryMetaData(s, "../outside.txt")), entry, context));
                }
                finally
                {
                    Directory.Delete(folder, true);
                }
            }
        }
    }
}
