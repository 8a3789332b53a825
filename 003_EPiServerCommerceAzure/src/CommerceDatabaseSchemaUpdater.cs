/*
 * Obsolete Azure variant of the Commerce database schema updater. It keeps the framework
 * configuration section so it can change the reported database version. When UpdateDatabaseSchema
 * is on, it reports a fixed 1.0.0; otherwise it defers to the base lookup.
 */
using System;
using EPiServer.Data.Providers;
using EPiServer.Framework.Configuration;
using EPiServer.ServiceLocation;
using Mediachase.Data.Provider;
using EPiServer.Data.SchemaUpdates;

namespace EPiServer.Commerce.Azure
{
    [Obsolete("This class implements a deprecated interface and is no longer used. It is superseded by an internal ISchemaUpdater implementation.")]
    public class CommerceDatabaseSchemaUpdater : Commerce.CommerceDatabaseSchemaUpdater
    {
        private readonly EPiServerFrameworkSection _frameworkSection;

        public CommerceDatabaseSchemaUpdater(IDatabaseFactory databaseFactory, EPiServerFrameworkSection frameworkSection) 
            : base(databaseFactory, ServiceLocator.Current.GetInstance<ScriptExecutor>(), ServiceLocator.Current.GetInstance<IConnectionStringHandler>())
        {
            // This field is used only for the UpdateDatabaseSchema check in GetDatabaseVersion.
            _frameworkSection = frameworkSection;
        }

        public override Version GetDatabaseVersion()
        {
            // With the flag off, the base class's own version lookup is returned unchanged.
            if (!_frameworkSection.UpdateDatabaseSchema)
            {
                return base.GetDatabaseVersion();
            }

            // With the flag on, version 1.0.0 is reported whatever the database actually holds.
            return new Version("1.0.0");
        }

        /// <summary>
        /// This is the resource name for the Azure Commerce update scripts.
        /// </summary>
        protected override string ZipFileName => "EPiServer.Commerce.Azure.Resources.SqlUpdateCommerceScript.zip";
    }
}
