// Stands in for the CMS host framework: the module after which the container and scanned services are in place.
using EPiServer.Framework;
using EPiServer.Framework.Initialization;

namespace EPiServer.ServiceLocation
{
    /// <summary>
    /// The engine registers the scanned services before any module is configured, so modules
    /// name this one in <see cref="ModuleDependencyAttribute"/> only to be ordered after it.
    /// </summary>
    [InitializableModule]
    public class ServiceContainerInitialization : IInitializableModule
    {
        public void Initialize(InitializationEngine context)
        {
        }

        public void Uninitialize(InitializationEngine context)
        {
        }
    }
}
