/*
 * Obsolete Azure variant of the Commerce CMS schema updater. It passes the database factory and
 * framework section to the base class, takes the script executor and connection string handler
 * from the global service locator, and names the Azure CMS script zip.
 */
using EPiServer.Data.Providers;
using EPiServer.Framework.Configuration;
using EPiServer.ServiceLocation;
using System;
using EPiServer.Data.SchemaUpdates;
using Mediachase.Data.Provider;

namespace EPiServer.Commerce.Azure
{
    [Obsolete("This class implements a deprecated interface and is no longer used. It is superseded by an internal ISchemaUpdater implementation.")]
    public class CmsDatabaseSchemaUpdater : Commerce.CmsDatabaseSchemaUpdater
    {
        /// <summary>
        /// Two dependencies come from ServiceLocator.Current rather than from parameters, so the
        /// service locator must already be set up when this runs.
        /// </summary>
        public CmsDatabaseSchemaUpdater(IDatabaseFactory databaseFactory, EPiServerFrameworkSection frameworkSection) 
            : base(databaseFactory, frameworkSection, ServiceLocator.Current.GetInstance<ScriptExecutor>(), ServiceLocator.Current.GetInstance<IConnectionStringHandler>())
        {
        }

        /// <summary>
        /// The base class reads this resource name to find the CMS update scripts.
        /// </summary>
        protected override string ZipFileName => "EPiServer.Commerce.Azure.Resources.SqlUpdateCMSScript.zip";
    }
}
