using System;
using System.Collections.Generic;
using EPiServer.Data.SchemaUpdates;
using EPiServer.Framework.Configuration;
using Mediachase.Commerce.Storage;
using Microsoft.Extensions.Configuration;
using Xunit;

namespace Commerce.Tests.Part003
{
    /// <summary>
    /// Runs the two schema updaters on a database stand-in that started with no scripts (SQLSERVER_FRESH_PORT,
    /// 1434 by default; .ci/run starts it), in the order the initialization module registers them.
    /// </summary>
    public class SchemaUpdaterTests
    {
        [Fact]
        public void Both_updaters_bring_a_fresh_database_to_their_version_and_then_leave_it()
        {
            var port = Environment.GetEnvironmentVariable("SQLSERVER_FRESH_PORT");
            var connectionString = "Data Source=127.0.0.1," + (string.IsNullOrEmpty(port) ? "1434" : port) + ";Initial Catalog=Fresh;User ID=sa;Password=sa";
            var configuration = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string>
            {
                { "ConnectionStrings:EPiServerDB", connectionString },
                { "ConnectionStrings:CalretecSqlConnection", connectionString }
            }).Build();
            var handler = new DefaultConnectionStringHandler(configuration);
            var updaters = new ISchemaUpdater[]
            {
                new EPiServer.Commerce.Azure.Internal.CmsDatabaseSchemaUpdater(null, new ScriptExecutor(), handler, EPiServerFrameworkSection.Instance),
                new EPiServer.Commerce.Azure.Internal.CommerceDatabaseSchemaUpdater(null, new ScriptExecutor(), handler, EPiServerFrameworkSection.Instance)
            };
            var version = typeof(EPiServer.Commerce.Azure.InitializationModule).Assembly.GetName().Version;

            foreach (var updater in updaters)
            {
                Assert.Equal(new Version(0, 0), updater.GetDatabaseVersion());
                updater.Update();
                Assert.Equal(version, updater.GetDatabaseVersion());
                // Up to date: a second update runs no script (the tables it would create exist).
                updater.Update();
            }
        }
    }
}
