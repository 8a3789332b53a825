// Stands in for the CMS host framework: the typed access to the container that modules and pages get.
namespace EPiServer.ServiceLocation
{
    public class ServiceLocationHelper
    {
        public ServiceLocationHelper(IServiceLocator serviceLocator)
        {
            Advanced = serviceLocator;
        }

        /// <summary>Gets the locator itself.</summary>
        public IServiceLocator Advanced { get; }
    }
}
