// Stands in for the CMS host framework: an initialization module that adds registrations to the container.
using EPiServer.Framework;

namespace EPiServer.ServiceLocation
{
    public interface IConfigurableModule : IInitializableModule
    {
        /// <summary>Adds registrations to <see cref="ServiceConfigurationContext.Services"/> before the container is built.</summary>
        void ConfigureContainer(ServiceConfigurationContext context);
    }
}
