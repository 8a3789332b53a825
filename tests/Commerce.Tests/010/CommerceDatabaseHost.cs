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
    /// Starts the commerce assemblies as the host does, on the database stand-in. As a web application the start-up
    /// leaves the catalog's meta data alone; the order, payment, shipping and marketing code the tests call reads and
    /// writes the stand-in's database.
    /// </summary>
    public sealed class CommerceDatabaseHost : IDisposable
    {
        private readonly InitializationEngine _engine;

        public CommerceDatabaseHost() : this("ReadOnly")
        {
        }

        /// <summary>Starts in the given database mode; "ReadWrite" runs the start-up's installs (the customer classes).</summary>
        public CommerceDatabaseHost(string databaseMode) : this(databaseMode, HostType.WebApplication)
        {
        }

        /// <summary>
        /// Starts in the given database mode as the given kind of program. For a program that is no web application
        /// (<see cref="HostType.Service"/>) the start-up builds the catalog system past its licence check and makes
        /// sure of the catalog's meta classes, as such a program's own start-up does.
        /// </summary>
        public CommerceDatabaseHost(string databaseMode, HostType hostType)
        {
            System.Web.HttpContext.Current = null;
            var settings = new Dictionary<string, string>
            {
                { "DatabaseMode", databaseMode },
                { "ConnectionStrings:EcfSqlConnection", DatabaseHost.ConnectionString },
                { "ConnectionStrings:CalretecSqlConnection", DatabaseHost.ConnectionString }
            };
            if (hostType == HostType.WebApplication)
                settings.Add("Commerce:CatalogOptions:AutoConfigure", "false");
            var configuration = new ConfigurationBuilder().AddInMemoryCollection(settings).Build();
            _engine = new InitializationEngine(new[] { typeof(Mediachase.Data.Provider.DataService).Assembly, typeof(Mediachase.MetaDataPlus.MetaDataContext).Assembly,
                typeof(CommerceInitialization).Assembly, typeof(TriggerInitialization).Assembly, typeof(CommerceDatabaseHost).Assembly },
                hostType, configuration);
            _engine.Initialize();
        }

        public T Get<T>() => _engine.Locate.Advanced.GetInstance<T>();

        public void Dispose() => _engine.Uninitialize();
    }
}
