using System;
using EPiServer.Commerce.Internal;
using EPiServer.Data.Providers;
using EPiServer.Data.SchemaUpdates;
using EPiServer.Framework.Configuration;
using Mediachase.Data.Provider;

namespace EPiServer.Commerce
{
    /// <summary>
    /// The older base of an updater that runs embedded scripts on the CMS database.
    /// </summary>
    [Obsolete("Superseded by AuxiliarySchemaUpdaterBase.")]
    public abstract class CmsDatabaseSchemaUpdater : AuxiliarySchemaUpdaterBase
    {
        private readonly IConnectionStringHandler _connectionStringHandler;

        protected CmsDatabaseSchemaUpdater(IDatabaseFactory databaseFactory, EPiServerFrameworkSection frameworkSection, ScriptExecutor scriptExecutor, IConnectionStringHandler connectionStringHandler)
            : base(null, scriptExecutor, connectionStringHandler, frameworkSection)
        {
            _connectionStringHandler = connectionStringHandler;
        }

        protected override string TargetConnectionName => _connectionStringHandler.Cms.Name;

        protected override string DatabaseInfoText => "CMS database";
    }
}
