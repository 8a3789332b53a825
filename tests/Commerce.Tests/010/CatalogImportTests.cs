using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using EPiServer.ServiceLocation;
using Mediachase.Commerce;
using Mediachase.Commerce.BackgroundTasks;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Commerce.Catalog.ImportExport;
using Mediachase.Commerce.Catalog.Managers;
using Mediachase.Commerce.Inventory;
using Mediachase.Commerce.InventoryService;
using Mediachase.Commerce.Markets;
using Mediachase.Commerce.Pricing;
using Mediachase.Data.Provider;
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
        public void The_import_job_reads_its_catalog_file_from_a_zip_archive_that_holds_folder_entries()
        {
            using (new CommerceDatabaseHost("ReadWrite"))
            {
                string s = Guid.NewGuid().ToString("N").Substring(0, 6);
                string zip = Path.Combine(Path.GetTempPath(), "import-" + s + ".zip");
                try
                {
                    // As zip -r writes it: the folder "assets/" is an entry of its own, beside the catalog file.
                    using (var archive = new ZipArchive(File.Create(zip), ZipArchiveMode.Create))
                    {
                        archive.CreateEntry("assets/");
                        using (var writer = new StreamWriter(archive.CreateEntry(ImportJob.DefaultXmlFileInZip).Open()))
                        {
                            writer.Write($@"<?xml version=""1.0"" encoding=""utf-8""?>
<Catalogs Version=""1.0""><Dictionaries><TaxCategories><TaxCategory><Name>Zipped {s}</Name></TaxCategory></TaxCategories></Dictionaries></Catalogs>");
                        }
                    }
                    var messages = new List<IBackgroundTaskMessage>();
                    Assert.True(new ImportJob(zip, ImportJob.DefaultXmlFileInZip, false).Execute(messages.Add, CancellationToken.None));
                    Assert.Equal(1, CatalogTaxManager.GetTaxCategoryByName("Zipped " + s).TaxCategory.Count);
                }
                finally
                {
                    File.Delete(zip);
                }
            }
        }

        [Fact]
        public void The_import_job_stores_a_catalog_with_nodes_entries_prices_and_inventory_that_the_catalog_system_reads_back_merges_a_second_run_when_overwriting_and_refuses_it_otherwise()
        {
            using (var host = SmallCatalog.StartHost())
            {
                string s = Guid.NewGuid().ToString("N").Substring(0, 6);
                string folder = Path.Combine(Path.GetTempPath(), "import-" + s);
                Directory.CreateDirectory(folder);
                string file = Path.Combine(folder, ImportJob.DefaultXmlFileInZip);
                string Node(string code, string parent) => $@"<Node><Name>{code}</Name><StartDate>2020-01-01 00:00:00Z</StartDate><EndDate>2070-01-01 00:00:00Z</EndDate><IsActive>True</IsActive>
  <Code>{code}{s}</Code>{(parent == null ? "" : $"<ParentNode>{parent}{s}</ParentNode>")}<MetaData><MetaClass><Name>CatalogNodeEx</Name></MetaClass><MetaFields /></MetaData><SeoInfo /></Node>";
                string Entry(string code, decimal price, int stock, string title, bool backorder) => $@"<Entry><Name>{code}</Name><StartDate>2020-01-01 00:00:00Z</StartDate><EndDate>2070-01-01 00:00:00Z</EndDate>
  <IsActive>True</IsActive><Code>{code}{s}</Code><EntryType>Variation</EntryType><MetaData><MetaClass><Name>CatalogEntryEx</Name></MetaClass><MetaFields /></MetaData>
  <VariationInfo><Variation><MinQuantity>1</MinQuantity><MaxQuantity>{stock}</MaxQuantity><TrackInventory>True</TrackInventory></Variation></VariationInfo>
  <Prices><Price><PriceTypeId>0</PriceTypeId><ValidFrom>2020-01-01 00:00:00Z</ValidFrom><UnitPrice>{price}</UnitPrice><CurrencyCode>EUR</CurrencyCode></Price></Prices><SalePrices />
  <WarehouseInventories><WarehouseInventory><WarehouseCode>WH{s}</WarehouseCode><InventoryStatus>Enabled</InventoryStatus><InStockQuantity>{stock}</InStockQuantity><ReservedQuantity>0</ReservedQuantity>
    <AllowBackorder>{backorder}</AllowBackorder><BackorderAvailabilityDate>2020-01-01 00:00:00Z</BackorderAvailabilityDate>
    <BackorderQuantity>0</BackorderQuantity><AllowPreorder>False</AllowPreorder><PreorderQuantity>0</PreorderQuantity><ReorderMinQuantity>0</ReorderMinQuantity></WarehouseInventory></WarehouseInventories>
  <SeoInfo><Seo><LanguageCode>en</LanguageCode><Uri>{code}{s}.aspx</Uri><UriSegment>{code.ToLowerInvariant()}{s}</UriSegment><Title>{title}</Title></Seo></SeoInfo></Entry>";
                string Relation(string entry, string node) => $"<NodeEntryRelation><EntryCode>{entry}{s}</EntryCode><NodeCode>{node}{s}</NodeCode><IsPrimary>True</IsPrimary></NodeEntryRelation>";
                string Catalog(string currency, string languages, decimal price, int stock, string title) => $@"<?xml version=""1.0"" encoding=""utf-8""?>
<Catalogs Version=""1.0"">
  <Dictionaries><Warehouses><Warehouse><Code>WH{s}</Code><Name>Berlin {s}</Name><IsActive>true</IsActive></Warehouse></Warehouses></Dictionaries>
  <Catalog name=""Imported {s}"" startDate=""2020-01-01 00:00:00Z"" endDate=""2070-01-01 00:00:00Z"" defaultCurrency=""{currency}"" weightBase=""kg""
      lengthBase=""cm"" defaultLanguage=""en"" sortOrder=""0"" isActive=""True"" languages=""{languages}"">
    <Guid>{Guid.NewGuid()}</Guid>
    <Nodes>{Node("Red", null)}{Node("Rioja", "Red")}</Nodes>
    <Entries>{Entry("Merlot", price, stock, title, true)}{Entry("Garnacha", 9m, 6, "Garnacha", false)}</Entries>
    <Relations>{Relation("Merlot", "Red")}{Relation("Garnacha", "Rioja")}</Relations>
  </Catalog>
</Catalogs>";
                try
                {
                    File.WriteAllText(file, Catalog("EUR", "en", 12.5m, 24, "Merlot"));
                    var messages = new List<IBackgroundTaskMessage>();
                    Assert.True(new ImportJob(file, false).Execute(messages.Add, CancellationToken.None));
                    var system = host.Get<ICatalogSystem>();
                    var catalog = system.GetCatalogDto().Catalog.Single(c => c.Name == "Imported " + s);
                    Assert.Equal("EUR", catalog.DefaultCurrency);
                    var red = system.GetCatalogNodeDto("Red" + s).CatalogNode.Single();
                    Assert.Equal(red.CatalogNodeId, system.GetCatalogNodeDto("Rioja" + s).CatalogNode.Single().ParentNodeId);
                    var merlot = system.GetCatalogEntryDto("Merlot" + s);
                    Assert.Equal(red.CatalogNodeId, merlot.NodeEntryRelation.Single().CatalogNodeId);
                    Assert.Equal("Merlot", merlot.CatalogItemSeo.Single().Title);
                    Assert.Equal(24m, merlot.Variation.Single().MaxQuantity);
                    var key = new CatalogKey("Merlot" + s);
                    Assert.Equal(12.5m, host.Get<IPriceService>().GetCatalogEntryPrices(key).Single().UnitPrice.Amount);
                    Assert.Equal(24m, host.Get<IInventoryService>().Get(key.CatalogEntryCode, "WH" + s).PurchaseAvailableQuantity);
                    // The Merlot allows backorders from 2020; the Garnacha allows none, which is stored as the latest date.
                    Assert.Equal(new[] { new DateTime(2020, 1, 1), DateTime.MaxValue.Date }, new[] { "Merlot", "Garnacha" }.Select(code => host.Get<IInventoryService>().Get(code + s, "WH" + s).BackorderAvailableUtc.Date));

                    // Overwriting, a second run of the file in the same program updates what it holds anew and adds nothing twice.
                    File.WriteAllText(file, Catalog("USD", "en,sv", 11m, 30, "Merlot 2019"));
                    Assert.True(new ImportJob(file, true).Execute(messages.Add, CancellationToken.None));
                    var merged = system.GetCatalogDto(catalog.CatalogId);
                    Assert.Equal("USD", merged.Catalog.Single().DefaultCurrency);
                    Assert.Equal(new[] { "en", "sv" }, merged.CatalogLanguage.Select(l => l.LanguageCode).OrderBy(l => l));
                    Assert.Single(system.GetCatalogDto().Catalog, c => c.Name == "Imported " + s);
                    Assert.Equal(2, system.GetCatalogNodesDto(catalog.CatalogId).CatalogNode.Count);
                    Assert.Equal(2, system.GetCatalogEntriesDto(catalog.CatalogId).CatalogEntry.Count);
                    var remerlot = system.GetCatalogEntryDto("Merlot" + s);
                    Assert.Equal(merlot.CatalogEntry.Single().CatalogEntryId, remerlot.CatalogEntry.Single().CatalogEntryId);
                    Assert.Equal("Merlot 2019", remerlot.CatalogItemSeo.Single().Title);
                    Assert.Equal(30m, remerlot.Variation.Single().MaxQuantity);
                    Assert.Single(remerlot.NodeEntryRelation);
                    Assert.Equal(11m, host.Get<IPriceService>().GetCatalogEntryPrices(key).Single().UnitPrice.Amount);
                    Assert.Equal(30m, host.Get<IInventoryService>().Get(key.CatalogEntryCode, "WH" + s).PurchaseAvailableQuantity);

                    Assert.Throws<ImportExportException>(() => new ImportJob(file, false).Execute(messages.Add, CancellationToken.None));
                }
                finally
                {
                    Directory.Delete(folder, true);
                }
            }
        }

        [Fact]
        public void The_import_job_stores_its_entries_meta_data_in_each_language_with_a_string_dictionary_and_a_file_and_replaces_it_when_overwriting()
        {
            string s = Guid.NewGuid().ToString("N").Substring(0, 6);
            string folder = Path.Combine(Path.GetTempPath(), "import-" + s);
            Directory.CreateDirectory(folder);
            string file = Path.Combine(folder, ImportJob.DefaultXmlFileInZip);
            string Field(string name, MetaDataType type, bool multiLanguage) => $"<MetaField><Namespace>Mediachase.Commerce.Catalog</Namespace><Name>{name}{s}</Name>" +
                $"<DataType>{type}</DataType><AllowNulls>true</AllowNulls><MultiLanguageValue>{multiLanguage}</MultiLanguageValue><Owner>Wine{s}</Owner></MetaField>";
            string Entry(string code, string fields) => $@"<Entry><Name>{code}</Name><StartDate>2020-01-01 00:00:00Z</StartDate><EndDate>2070-01-01 00:00:00Z</EndDate>
  <IsActive>True</IsActive><Code>{code}{s}</Code><EntryType>Variation</EntryType><MetaData><MetaClass><Name>Wine{s}</Name></MetaClass><MetaFields>{fields}</MetaFields></MetaData>
  <VariationInfo /><Prices /><SalePrices /><WarehouseInventories /><SeoInfo><Seo><LanguageCode>en</LanguageCode><Uri>{code}{s}.aspx</Uri><UriSegment>{code.ToLowerInvariant()}{s}</UriSegment></Seo></SeoInfo></Entry>";
            string Title(string en, string sv) => $@"<MetaField><Name>Title{s}</Name><Type>ShortString</Type><Data language=""en"" value=""{en}"" /><Data language=""sv"" value=""{sv}"" /></MetaField>";
            string Label(string items) => $@"<MetaField><Name>Label{s}</Name><Type>StringDictionary</Type><Data language=""en"">{items}</Data></MetaField>";
            string Sheet(string diskFile) => $@"<MetaField><Name>Sheet{s}</Name><Type>File</Type><FileData language=""en""><Name>sheet.txt</Name><ContentType>text/plain</ContentType><DiskFileName>{diskFile}</DiskFileName></FileData></MetaField>";
            string Catalog(string entries) => $@"<?xml version=""1.0"" encoding=""utf-8""?>
<Catalogs Version=""1.0"">
  <MetaDataScheme><MetaDataPlusBackup><MetaClass><Namespace>Mediachase.Commerce.Catalog.User</Namespace><Name>Wine{s}</Name><TableName>Wine{s}</TableName><ParentClass>CatalogEntry</ParentClass></MetaClass>
    {Field("Title", MetaDataType.ShortString, true)}{Field("Label", MetaDataType.StringDictionary, false)}{Field("Sheet", MetaDataType.File, false)}</MetaDataPlusBackup></MetaDataScheme>
  <Catalog name=""Wines {s}"" startDate=""2020-01-01 00:00:00Z"" endDate=""2070-01-01 00:00:00Z"" defaultCurrency=""EUR"" weightBase=""kg""
      lengthBase=""cm"" defaultLanguage=""en"" sortOrder=""0"" isActive=""True"" languages=""en,sv"">
    <Nodes><Node><Name>Red</Name><StartDate>2020-01-01 00:00:00Z</StartDate><EndDate>2070-01-01 00:00:00Z</EndDate><IsActive>True</IsActive><Code>Red{s}</Code>
      <MetaData><MetaClass><Name>CatalogNodeEx</Name></MetaClass><MetaFields /></MetaData><SeoInfo /></Node></Nodes><Entries>{entries}</Entries></Catalog>
</Catalogs>";
            MetaObject English(CatalogEntryDto.CatalogEntryRow entry, string language = "en") =>
                ServiceLocator.Current.GetInstance<CatalogMetaObjectRepository>().Load(entry.CatalogEntryId, entry.MetaClassId, language, ReadMode.FromPrimary);
            var messages = new List<IBackgroundTaskMessage>();
            try
            {
                File.WriteAllText(Path.Combine(folder, "sheet.txt"), "Merlot, dry");
                using (var host = SmallCatalog.StartHost())
                {
                    File.WriteAllText(file, Catalog(Entry("Merlot", Title("Red", "Röd") + Label(@"<Item key=""grape"" value=""Merlot"" /><Item key=""year"" value=""2019"" />") + Sheet("sheet.txt")) +
                        Entry("Syrah", Title("Dark", "Mörk"))));
                    Assert.True(new ImportJob(file, false).Execute(messages.Add, CancellationToken.None));

                    var system = host.Get<ICatalogSystem>();
                    Assert.Equal("Red", system.GetCatalogNodeDto("Red" + s).CatalogNode.Single().Name);
                    var merlot = system.GetCatalogEntryDto("Merlot" + s).CatalogEntry.Single();
                    Assert.Equal("Röd", English(merlot, "sv")["Title" + s]);
                    Assert.Equal("Mörk", English(system.GetCatalogEntryDto("Syrah" + s).CatalogEntry.Single(), "sv")["Title" + s]);
                    var english = English(merlot);
                    Assert.Equal("Red", english["Title" + s]);
                    Assert.Equal("2019", ((MetaStringDictionary)english["Label" + s])["year"]);
                    var sheet = (MetaFile)english["Sheet" + s];
                    Assert.Equal("sheet.txt", sheet.Name);
                    Assert.Equal("text/plain", sheet.ContentType);
                    Assert.Equal("Merlot, dry", System.Text.Encoding.UTF8.GetString(sheet.Buffer));

                    // Overwriting, a second run replaces the dictionary's items and keeps the file that it does not name.
                    File.WriteAllText(file, Catalog(Entry("Merlot", Title("Red", "Röd") + Label(@"<Item key=""grape"" value=""Syrah"" />"))));
                    Assert.True(new ImportJob(file, true).Execute(messages.Add, CancellationToken.None));
                    english = English(merlot);
                    Assert.Equal(new[] { "grape=Syrah" }, ((MetaStringDictionary)english["Label" + s]).Cast<System.Collections.DictionaryEntry>().Select(e => e.Key + "=" + e.Value));
                    Assert.Equal("sheet.txt", ((MetaFile)english["Sheet" + s]).Name);

                    // A file named outside the import folder is refused before anything is read from it.
                    File.WriteAllText(file, Catalog(Entry("Merlot", Sheet("../outside.txt"))));
                    Assert.Throws<InvalidOperationException>(() => new ImportJob(file, true).Execute(messages.Add, CancellationToken.None));
                }
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
