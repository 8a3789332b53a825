/*
 * At startup, after the service container module has run, passes every type known to the type
 * scanner to TriggerManager.LoadTriggerMethods; shutdown does nothing.
 */
using EPiServer.Framework;
using EPiServer.Framework.Initialization;

namespace Mediachase.BusinessFoundation.Data.Initialization
{
    [InitializableModule]
    [ModuleDependency(typeof(EPiServer.ServiceLocation.ServiceContainerInitialization))]
    public class TriggerInitialization : IInitializableModule
    {
        #region IInitializableModule Members

        public void Initialize(InitializationEngine context)
        {
            // Resolving the scanner relies on the container set up by the ModuleDependency above.
            Mediachase.BusinessFoundation.Data.Meta.Management.TriggerManager.LoadTriggerMethods(context.Locate.Advanced.GetInstance<EPiServer.Framework.TypeScanner.ITypeScannerLookup>().AllTypes);
        }

        public void Uninitialize(InitializationEngine context)
        {

        }
        #endregion
    }
}
