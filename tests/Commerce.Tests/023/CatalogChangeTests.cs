using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Commerce.Tests.Part015;
using EPiServer.Commerce.ODP;
using EPiServer.Commerce.ODP.Internal;
using EPiServer.Framework.Initialization;
using Mediachase.BusinessFoundation.Data.Initialization;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Initialization;
using Microsoft.Extensions.Configuration;
using Xunit;

namespace Commerce.Tests.Part023
{
    /// <summary>Catalog changes recorded by the export connector's change handler and read back for the delta export, on the database stand-in.</summary>
    [Collection("ServiceLocator")]
    public class CatalogChangeTests
    {
        private static InitializationEngine Start(bool disableDeltaExport)
        {
            var settings = new Dictionary<string, string>
            {
                { "DatabaseMode", "ReadOnly" },
                { "Commerce:CatalogOptions:AutoConfigure", "false" },
                { "ConnectionStrings:EcfSqlConnection", DatabaseHost.ConnectionString },
                { "ConnectionStrings:CalretecSqlConnection", DatabaseHost.ConnectionString },
                { "Commerce:ODPJobOptions:DisableDeltaExport", disableDeltaExport.ToString() }
            };
            var key = OdpServers.NewMarketKey();
            settings["Commerce:ODPJobOptions:MarketKeys:0:MarketIds:0"] = "US";
            settings["Commerce:ODPJobOptions:MarketKeys:0:AccessKey"] = key.AccessKey;
            settings["Commerce:ODPJobOptions:MarketKeys:0:EndpointUrl"] = key.EndpointUrl;
            settings["Commerce:ODPJobOptions:MarketKeys:0:TrackingId"] = key.TrackingId;
            settings["Commerce:ODPJobOptions:MarketKeys:0:S3Options:BucketName"] = key.S3Options.BucketName;
            settings["Commerce:ODPJobOptions:MarketKeys:0:S3Options:AccessKeyId"] = key.S3Options.AccessKeyId;
            settings["Commerce:ODPJobOptions:MarketKeys:0:S3Options:SecretAccessKey"] = key.S3Options.SecretAccessKey;
            settings["Commerce:ODPJobOptions:MarketKeys:0:S3Options:ServiceUrl"] = key.S3Options.ServiceUrl;
            var engine = new InitializationEngine(new[] { typeof(Mediachase.Data.Provider.DataService).Assembly, typeof(Mediachase.MetaDataPlus.MetaDataContext).Assembly,
                typeof(CommerceInitialization).Assembly, typeof(TriggerInitialization).Assembly, typeof(ODPExportJob).Assembly },
                HostType.WebApplication, new ConfigurationBuilder().AddInMemoryCollection(settings).Build());
            engine.Initialize();
            return engine;
        }

        /// <summary>Inserts catalog entries into a catalog of the test's own and gives their ids.</summary>
        private static List<int> InsertEntries(int catalogId, int count)
        {
            var ids = new List<int>();
            using (var connection = new SqlConnection(DatabaseHost.ConnectionString))
            {
                connection.Open();
                for (var i = 0; i < count; i++)
                {
                    var command = new SqlCommand("INSERT INTO [dbo].[CatalogEntry] ([CatalogId], [MetaClassId], [Name], [StartDate], [EndDate], [ClassTypeId], [Code], [ContentGuid]) " +
                        "VALUES (@CatalogId, 1, @Code, @Start, @End, 'Variation', @Code, @Guid); SELECT CAST(SCOPE_IDENTITY() AS int)", connection);
                    command.Parameters.AddWithValue("@CatalogId", catalogId);
                    command.Parameters.AddWithValue("@Code", "odp-" + Guid.NewGuid().ToString("N"));
                    command.Parameters.AddWithValue("@Start", DateTime.UtcNow.AddDays(-1));
                    command.Parameters.AddWithValue("@End", DateTime.UtcNow.AddYears(1));
                    command.Parameters.AddWithValue("@Guid", Guid.NewGuid());
                    ids.Add(Convert.ToInt32(command.ExecuteScalar()));
                }
            }
            return ids;
        }

        [Fact]
        public void Changed_entries_are_recorded_read_back_by_catalog_and_page_and_cleared()
        {
            var catalogId = new Random().Next(100000, int.MaxValue);
            var engine = Start(false);
            try
            {
                var entries = InsertEntries(catalogId, 3);
                var other = InsertEntries(catalogId + 1, 1);
                var before = DateTime.UtcNow.AddSeconds(-1);
                engine.Locate.Advanced.GetInstance<CatalogItemChangeNotifier>().NotifyChanges(entries.Concat(other).Concat(new[] { entries[0] }).ToList());
                var after = DateTime.UtcNow.AddSeconds(1);

                var database = engine.Locate.Advanced.GetInstance<CatalogEntryChangeForODPDatabase>();
                Assert.Equal(entries, database.GetCatalogEntryChanges(before, after, catalogId, 0, 50).Select(c => c.EntryId).ToList());
                Assert.Equal(entries.Skip(1).Take(1), database.GetCatalogEntryChanges(before, after, catalogId, 1, 1).Select(c => c.EntryId));
                Assert.Empty(database.GetCatalogEntryChanges(after, after.AddMinutes(1), catalogId, 0, 50));

                database.DeleteCatalogEntryChanges(catalogId, after);
                Assert.Empty(database.GetCatalogEntryChanges(before, after, catalogId, 0, 50));
                Assert.Equal(other, database.GetCatalogEntryChanges(before, after, catalogId + 1, 0, 50).Select(c => c.EntryId));
            }
            finally
            {
                engine.Uninitialize();
            }
        }

        [Fact]
        public void No_changes_are_recorded_when_delta_export_is_off()
        {
            var catalogId = new Random().Next(100000, int.MaxValue);
            var engine = Start(true);
            try
            {
                var entries = InsertEntries(catalogId, 1);
                var before = DateTime.UtcNow.AddSeconds(-1);
                engine.Locate.Advanced.GetInstance<CatalogItemChangeNotifier>().NotifyChanges(entries);
                Assert.Empty(engine.Locate.Advanced.GetInstance<CatalogEntryChangeForODPDatabase>().GetCatalogEntryChanges(before, DateTime.UtcNow.AddSeconds(1), catalogId, 0, 50));
            }
            finally
            {
                engine.Uninitialize();
            }
        }
    }
}
