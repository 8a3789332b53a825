/*
 * Supplies the CMS and Commerce connection settings to callers of the connection-string handler
 * service, each read from configuration under a fixed name. Each property builds its options
 * object on first access and keeps it in a field. The service is registered as transient, so every
 * resolved instance reads configuration at most once per property.
 */
using EPiServer.Data;
using EPiServer.ServiceLocation;
using Mediachase.Data.Provider;
using Microsoft.Extensions.Configuration;

namespace Mediachase.Commerce.Storage
{
    [ServiceConfiguration(typeof(IConnectionStringHandler), Lifecycle = ServiceInstanceScope.Transient)]
    public class DefaultConnectionStringHandler : IConnectionStringHandler
    {
        public const string CmsConnectionStringName = "EPiServerDB";
        public const string CommerceConnectionStringName = "CalretecSqlConnection";

        private readonly IConfiguration _config;

        private ConnectionStringOptions _cmsConnectionStringData;
        private ConnectionStringOptions _commerceConnectionStringData;

        public DefaultConnectionStringHandler(IConfiguration config)
        {
            _config = config;
        }

        /// <summary>
        /// The options object is cached even when configuration has no such entry, so a missing
        /// string stays null for this instance's lifetime.
        /// </summary>
        public ConnectionStringOptions Cms => _cmsConnectionStringData ??= new ConnectionStringOptions { ConnectionString = _config.GetConnectionString(CmsConnectionStringName), Name = CmsConnectionStringName };
        public ConnectionStringOptions Commerce => _commerceConnectionStringData ??= new ConnectionStringOptions { ConnectionString = _config.GetConnectionString(CommerceConnectionStringName), Name = CommerceConnectionStringName };
    }
}
