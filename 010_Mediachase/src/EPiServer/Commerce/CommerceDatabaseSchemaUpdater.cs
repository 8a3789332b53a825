using System;
using EPiServer.Commerce.Internal;
using EPiServer.Data.Providers;
using EPiServer.Data.SchemaUpdates;
using EPiServer.Framework.Configuration;
using Mediachase.Data.Provider;

namespace EPiServer.Commerce
{
    /// <summary>
    /// The older base of an updater that runs embedded scripts on the commerce database.
    /// </summary>
    [Obsolete("Superseded by AuxiliarySchemaUpdaterBase.")]
    public abstract class CommerceDatabaseSchemaUpdater : AuxiliarySchemaUpdaterBase
    {
        private readonly IConnectionStringHandler _connectionStringHandler;

        protected CommerceDatabaseSchemaUpdater(IDatabaseFactory databaseFactory, ScriptExecutor scriptExecutor, IConnectionStringHandler connectionStringHandler)
            : base(null, scriptExecutor, connectionStringHandler, EPiServerFrameworkSection.Instance)
        {
            _connectionStringHandler = connectionStringHandler;
        }

        protected override string TargetConnectionName => _connectionStringHandler.Commerce.Name;

        protected override string DatabaseInfoText => "Commerce database";
    }
}
