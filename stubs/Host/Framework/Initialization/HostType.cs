// Stands in for the CMS host framework: the kind of program that the modules are started in.
namespace EPiServer.Framework.Initialization
{
    public enum HostType
    {
        /// <summary>A program that is not a web application (a service, a tool or a test run).</summary>
        Service,
        /// <summary>A web application.</summary>
        WebApplication
    }
}
