using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Commerce.Tests.Part015;
using EPiServer.Framework.Initialization;
using Mediachase.BusinessFoundation.Data.Initialization;
using Mediachase.Commerce.Initialization;
using Microsoft.Extensions.Configuration;

namespace Commerce.Tests.Part010
{
    /// <summary>
    /// Starts the commerce assemblies as the host does, on the database stand-in; read-write, it takes the catalog option
    /// of the sites' web.config (on a fresh database the start-up installs the catalog's meta classes when both sites ask
    /// for it). The order, payment, shipping and marketing code the tests call reads and writes the stand-in's database.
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
        /// sure of the catalog's meta classes, as such a program's own start-up does. The assemblies of further parts
        /// start with it.
        /// </summary>
        public CommerceDatabaseHost(string databaseMode, HostType hostType, params Assembly[] parts)
        {
            System.Web.HttpContext.Current = null;
            var settings = new Dictionary<string, string>
            {
                { "DatabaseMode", databaseMode },
                { "ConnectionStrings:EcfSqlConnection", DatabaseHost.ConnectionString },
                { "ConnectionStrings:CalretecSqlConnection", DatabaseHost.ConnectionString }
            };
            // A host that may write restores the catalog's meta classes on a fresh database as both sites ask for it.
            settings.Add("Commerce:CatalogOptions:AutoConfigure", (databaseMode == "ReadWrite" && SiteSettings("Commerce:CatalogOptions:AutoConfigure").All(bool.Parse)).ToString());
            var configuration = new ConfigurationBuilder().AddInMemoryCollection(settings).Build();
            _engine = new InitializationEngine(new[] { typeof(Mediachase.Data.Provider.DataService).Assembly, typeof(Mediachase.MetaDataPlus.MetaDataContext).Assembly,
                typeof(CommerceInitialization).Assembly, typeof(TriggerInitialization).Assembly, typeof(CommerceDatabaseHost).Assembly }.Concat(parts),
                hostType, configuration);
            _engine.Initialize();
        }

        /// <summary>The values of an application setting in the web.config of the storefront and of the back office.</summary>
        private static IEnumerable<string> SiteSettings(string key)
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "Commerce.sln")))
                root = Path.GetDirectoryName(root);
            return new[] { Path.Combine(root, "001_EPiServerBusinessCommerceWelvori", "src"), Path.Combine(root, "007_Mediachase", "src", "Commerce", "Manager") }
                .Select(site => XDocument.Load(Path.Combine(site, "web.config")).Root.Element("appSettings").Elements("add")
                    .Single(a => (string)a.Attribute("key") == key).Attribute("value").Value);
        }

        public T Get<T>() => _engine.Locate.Advanced.GetInstance<T>();

        public void Dispose() => _engine.Uninitialize();
    }
}
