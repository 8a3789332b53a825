using System;
using System.Collections.Generic;
using EPiServer.Framework;
using EPiServer.Framework.Initialization;
using EPiServer.ServiceLocation;
using Mediachase.MetaDataPlus;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace Commerce.Tests.Part015
{
    /// <summary>
    /// Starts the metadata layer's services on the database stand-in, as the commerce start-up registers
    /// them: the meta-data context on the commerce connection string, in read-write mode.
    /// </summary>
    public sealed class DatabaseHost : IDisposable
    {
        private readonly InitializationEngine _engine;

        public DatabaseHost(params Type[] partTypes)
        {
            var configuration = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string>
            {
                { "DatabaseMode", "ReadWrite" },
                { "ConnectionStrings:EcfSqlConnection", ConnectionString },
                { "ConnectionStrings:CalretecSqlConnection", ConnectionString }
            }).Build();
            var assemblies = new List<System.Reflection.Assembly> { typeof(Mediachase.Data.Provider.DataService).Assembly, typeof(MetaDataContext).Assembly, typeof(DatabaseHost).Assembly };
            foreach (var type in partTypes)
            {
                assemblies.Add(type.Assembly);
            }
            _engine = new InitializationEngine(assemblies, HostType.Service, configuration);
            _engine.Initialize();
        }

        /// <summary>The stand-in's connection string, on SQLSERVER_PORT or 1433 (the config file's may be out of reach once System.Web has started).</summary>
        public static string ConnectionString =>
            "Data Source=127.0.0.1," + (Environment.GetEnvironmentVariable("SQLSERVER_PORT") ?? "1433") + ";Initial Catalog=Commerce;User ID=sa;Password=sa";

        public T Get<T>() => _engine.Locate.Advanced.GetInstance<T>();

        public void Dispose() => _engine.Uninitialize();
    }

    /// <summary>Registers the meta-data context as the commerce start-up does.</summary>
    [InitializableModule]
    public class DatabaseHostModule : IConfigurableModule
    {
        public void ConfigureContainer(ServiceConfigurationContext context)
        {
            context.Services.AddSingleton(new MetaDataContext(DatabaseHost.ConnectionString)).AddServiceAccessor<MetaDataContext>();
            context.Services.AddTransient<Mediachase.Data.Provider.IConnectionStringHandler, Mediachase.Commerce.Storage.DefaultConnectionStringHandler>();
        }

        public void Initialize(InitializationEngine context)
        {
        }

        public void Uninitialize(InitializationEngine context)
        {
        }
    }
}
