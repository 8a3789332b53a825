// Stands in for the CMS host framework: a delegate that returns the current instance of a service.
namespace EPiServer.ServiceLocation
{
    /// <summary>Returns the instance of <typeparamref name="TService"/> that is current when called.</summary>
    public delegate TService ServiceAccessor<out TService>();
}
