// Stands in for the CMS host framework: what a configurable module gets while the container is set up.
using EPiServer.Framework.Initialization;

namespace EPiServer.ServiceLocation
{
    public class ServiceConfigurationContext
    {
        public ServiceConfigurationContext(HostType hostType, IServiceRegistrations services)
        {
            HostType = hostType;
            Services = services;
        }

        /// <summary>Gets the kind of program being started.</summary>
        public HostType HostType { get; }

        /// <summary>Gets the registrations the container is built from.</summary>
        public IServiceRegistrations Services { get; }
    }
}
