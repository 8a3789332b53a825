// Stands in for the CMS host framework: the lifetimes a registered service can have.
namespace EPiServer.ServiceLocation
{
    public enum ServiceInstanceScope
    {
        /// <summary>A new instance on every resolve.</summary>
        Transient,
        /// <summary>One instance for the program.</summary>
        Singleton,
        /// <summary>One instance per HTTP request, or per thread outside a request.</summary>
        Hybrid
    }
}
