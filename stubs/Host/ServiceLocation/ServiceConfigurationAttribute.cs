// Stands in for the CMS host framework: marks a class to be registered in the container when the assemblies are scanned.
using System;

namespace EPiServer.ServiceLocation
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public class ServiceConfigurationAttribute : Attribute
    {
        /// <summary>Registers the class as itself.</summary>
        public ServiceConfigurationAttribute()
        {
        }

        /// <summary>Registers the class as <paramref name="serviceType"/>.</summary>
        public ServiceConfigurationAttribute(Type serviceType)
        {
            ServiceType = serviceType;
        }

        /// <summary>Gets or sets the type the class is registered as; the class itself when null.</summary>
        public Type ServiceType { get; set; }

        /// <summary>Gets or sets the lifetime; transient by default.</summary>
        public ServiceInstanceScope Lifecycle { get; set; }

        /// <summary>Gets or sets whether a <see cref="ServiceAccessor{TService}"/> is registered too.</summary>
        public bool IncludeServiceAccessor { get; set; } = true;
    }
}
