/*
 * Schema updater that plugs the Azure CMS scripts into AuxiliarySchemaUpdaterBase. The base
 * receives every constructor dependency. This class keeps only the connection string handler,
 * which names the CMS connection as the target, and it supplies the script zip name and label
 * text.
 */
using EPiServer.Commerce.Internal;
using EPiServer.Data.Providers;
using EPiServer.Data.SchemaUpdates;
using EPiServer.Framework.Configuration;
using Mediachase.Data.Provider;

namespace EPiServer.Commerce.Azure.Internal
{
    public class CmsDatabaseSchemaUpdater : AuxiliarySchemaUpdaterBase
    {
        private readonly IConnectionStringHandler _connectionStringHandler;

        public CmsDatabaseSchemaUpdater(
            IDatabaseExecutorFactory databaseExecutorFactory,
            ScriptExecutor scriptExecutor,
            IConnectionStringHandler connectionStringHandler,
            EPiServerFrameworkSection frameworkSection)
            : base(databaseExecutorFactory, scriptExecutor, connectionStringHandler, frameworkSection)
        {
            _connectionStringHandler = connectionStringHandler;
        }

        /// <summary>
        /// The property is evaluated on each access, so it uses the handler's current CMS
        /// connection name rather than one captured at construction.
        /// </summary>
        protected override string TargetConnectionName => _connectionStringHandler.Cms.Name;

        protected override string ZipFileName => "EPiServer.Commerce.Azure.Resources.SqlUpdateCMSScript.zip";

        /// <summary>
        /// This is the same text as the Commerce updater's, so the two differ only in target
        /// connection and zip name.
        /// </summary>
        protected override string DatabaseInfoText => "Azure support";
    }
}
