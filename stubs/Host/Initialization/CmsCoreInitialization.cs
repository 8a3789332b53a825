// Stands in for the CMS host framework: the module after which the host's core services are in place.
using EPiServer.Framework;
using EPiServer.Framework.Initialization;
using EPiServer.ServiceLocation;

namespace EPiServer.Initialization
{
    /// <summary>
    /// The host's core services are registered with the scanned services, so this module only
    /// orders the modules that name it after the container.
    /// </summary>
    [InitializableModule]
    [ModuleDependency(typeof(ServiceContainerInitialization))]
    public class CmsCoreInitialization : IInitializableModule
    {
        public void Initialize(InitializationEngine context)
        {
        }

        public void Uninitialize(InitializationEngine context)
        {
        }
    }
}
