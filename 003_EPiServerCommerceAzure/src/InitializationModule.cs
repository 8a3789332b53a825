/*
 * Registers the two Azure schema updaters from the Internal namespace as ISchemaUpdater services
 * during container setup. Initialize and Uninitialize do nothing.
 */
using EPiServer.Commerce.Azure.Internal;
using EPiServer.Data.SchemaUpdates;
using EPiServer.Framework;
using EPiServer.Framework.Initialization;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Initialization;

namespace EPiServer.Commerce.Azure
{
    /// <summary>
    /// The dependency on CommerceInitialization makes this module initialize after Commerce's own
    /// module.
    /// </summary>
    [InitializableModule]
    [ModuleDependency(typeof(CommerceInitialization))]
    public class InitializationModule : IConfigurableModule, IInitializableModule
    {
        public void ConfigureContainer(ServiceConfigurationContext context)
        {
            // Both updaters share the ISchemaUpdater interface as transients, so resolving all
            // ISchemaUpdater services gives a fresh instance of each.
            context.Services.AddTransient<ISchemaUpdater, Internal.CmsDatabaseSchemaUpdater>();
            context.Services.AddTransient<ISchemaUpdater, Internal.CommerceDatabaseSchemaUpdater>();
        }

        public void Initialize(InitializationEngine context)
        {
        }

        public void Uninitialize(InitializationEngine context)
        {
        }
    }
}
