// Stands in for the CMS host framework: the database mode, read from the configuration.
using System;
using EPiServer.ServiceLocation;
using Microsoft.Extensions.Configuration;

namespace EPiServer.Data
{
    /// <summary>
    /// The mode is the configuration value "DatabaseMode" (ReadWrite or ReadOnly); read-write
    /// when it is not set.
    /// </summary>
    [ServiceConfiguration(typeof(IDatabaseMode), Lifecycle = ServiceInstanceScope.Singleton)]
    public class ConfiguredDatabaseMode : IDatabaseMode
    {
        public ConfiguredDatabaseMode(IConfiguration configuration)
        {
            var value = configuration["DatabaseMode"];
            DatabaseMode = string.IsNullOrEmpty(value) ? DatabaseMode.ReadWrite : (DatabaseMode)Enum.Parse(typeof(DatabaseMode), value, true);
        }

        public DatabaseMode DatabaseMode { get; }
    }
}
