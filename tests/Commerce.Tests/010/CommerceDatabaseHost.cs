using System;
using System.Collections.Generic;
using Commerce.Tests.Part015;
using EPiServer.Framework.Initialization;
using Mediachase.BusinessFoundation.Data.Initialization;
using Mediachase.Commerce.Initialization;
using Microsoft.Extensions.Configuration;

namespace Commerce.Tests.Part010
{
    /// <summary>
    /// Starts the commerce assemblies as the host does, on the database stand-in. The start-up itself stays in
    /// read-only mode (its price types and catalog configuration are the catalog issue's); the order, payment,
    /// shipping and marketing code the tests call reads and writes the stand-in's database.
    /// </summary>
    public sealed class CommerceDatabaseHost : IDisposable
    {
        private readonly InitializationEngine _engine;

        public CommerceDatabaseHost() : this("ReadOnly")
        {
        }

        /// <summary>Starts in the given database mode; "ReadWrite" runs the start-up's installs (the customer classes).</summary>
        public CommerceDatabaseHost(string databaseMode)
        {
            System.Web.HttpContext.Current = null;
            var configuration = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string>
            {
                { "DatabaseMode", databaseMode },
                { "Commerce:CatalogOptions:AutoConfigure", "false" },
                { "ConnectionStrings:EcfSqlConnection", DatabaseHost.ConnectionString },
                { "ConnectionStrings:CalretecSqlConnection", DatabaseHost.ConnectionString }
            }).Build();
            _engine = new InitializationEngine(new[] { typeof(Mediachase.Data.Provider.DataService).Assembly, typeof(Mediachase.MetaDataPlus.MetaDataContext).Assembly,
                typeof(CommerceInitialization).Assembly, typeof(TriggerInitialization).Assembly, typeof(CommerceDatabaseHost).Assembly },
                HostType.WebApplication, configuration);
            _engine.Initialize();
        }

        public T Get<T>() => _engine.Locate.Advanced.GetInstance<T>();

        public void Dispose() => _engine.Uninitialize();
    }
}
