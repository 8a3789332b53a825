// Stands in for the CMS host framework: the registrations that configurable modules add to the container.
using System.Collections.Generic;
using Microsoft.Extensions.DependencyInjection;

namespace EPiServer.ServiceLocation
{
    /// <summary>
    /// The service collection a configurable module gets. The registration methods in
    /// <see cref="ServiceRegistrationsExtensions"/> work on it with only this namespace imported,
    /// and are chosen over the container library's own when both namespaces are imported.
    /// </summary>
    public interface IServiceRegistrations : IServiceCollection
    {
    }

    internal class ServiceRegistrations : List<ServiceDescriptor>, IServiceRegistrations
    {
    }
}
