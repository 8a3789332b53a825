using System;
using System.Collections.Generic;
using EPiServer.Framework;
using EPiServer.Framework.Initialization;
using Mediachase.Commerce.Initialization;
using Microsoft.Extensions.Configuration;
using Commerce.Tests.Part015;

namespace Commerce.Tests.Part010
{
    /// <summary>
    /// Starts the commerce modules on the database stand-in, in read-only mode and with the catalog options'
    /// auto-configure off: the start-up's own writes (the catalog's default meta data, the customers' meta classes)
    /// need the orders' and customers' schema too ("Database (3 of 3)"). The services write all the same.
    /// </summary>
    public sealed class CommerceDatabaseHost : IDisposable
    {
        private readonly InitializationEngine _engine;

        public CommerceDatabaseHost()
        {
            System.Web.HttpContext.Current = null;
            var configuration = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string>
            {
                { "DatabaseMode", "ReadOnly" },
                { "Commerce:CatalogOptions:AutoConfigure", "false" },
                { "ConnectionStrings:EcfSqlConnection", DatabaseHost.ConnectionString },
                { "ConnectionStrings:CalretecSqlConnection", DatabaseHost.ConnectionString }
            }).Build();
            _engine = new InitializationEngine(new[] { typeof(Mediachase.Data.Provider.DataService).Assembly, typeof(Mediachase.MetaDataPlus.MetaDataContext).Assembly,
                typeof(CommerceInitialization).Assembly, typeof(CommerceDatabaseHost).Assembly }, HostType.Service, configuration);
            _engine.Initialize();
        }

        public T Get<T>() => _engine.Locate.Advanced.GetInstance<T>();

        public void Dispose() => _engine.Uninitialize();
    }
}
