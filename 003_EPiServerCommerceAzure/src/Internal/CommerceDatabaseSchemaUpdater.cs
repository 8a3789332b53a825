/*
 * Commerce-database counterpart of the Azure CMS schema updater. It hands its dependencies to
 * AuxiliarySchemaUpdaterBase and points it at the Commerce connection and the Commerce script zip.
 * Because it is registered alongside the CMS updater, both databases get their Azure scripts
 * through the same base logic.
 */
using EPiServer.Commerce.Internal;
using EPiServer.Data.Providers;
using EPiServer.Framework.Configuration;
using Mediachase.Data.Provider;
using EPiServer.Data.SchemaUpdates;

namespace EPiServer.Commerce.Azure.Internal
{
    public class CommerceDatabaseSchemaUpdater : AuxiliarySchemaUpdaterBase
    {
        private readonly IConnectionStringHandler _connectionStringHandler;

        public CommerceDatabaseSchemaUpdater(
            IDatabaseExecutorFactory databaseExecutorFactory,
            ScriptExecutor scriptExecutor,
            IConnectionStringHandler connectionStringHandler,
            EPiServerFrameworkSection frameworkSection)
            : base(databaseExecutorFactory, scriptExecutor, connectionStringHandler, frameworkSection)
        {
            _connectionStringHandler = connectionStringHandler;
        }

        /// <summary>
        /// The property is evaluated on every access and reads the Commerce entry from the same
        /// handler that was passed to the base.
        /// </summary>
        protected override string TargetConnectionName => _connectionStringHandler.Commerce.Name;

        /// <summary>
        /// This zip holds the Azure scripts for the Commerce database, not the CMS one.
        /// </summary>
        protected override string ZipFileName => "EPiServer.Commerce.Azure.Resources.SqlUpdateCommerceScript.zip";

        protected override string DatabaseInfoText => "Azure support";
    }
}
