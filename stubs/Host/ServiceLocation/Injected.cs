// Stands in for the CMS host framework: a field that resolves its service from the container when read.
namespace EPiServer.ServiceLocation
{
    /// <summary>
    /// Resolves <typeparamref name="T"/> from <see cref="ServiceLocator.Current"/> each time
    /// <see cref="Service"/> is read, so the lifetime of the registration decides the instance.
    /// </summary>
    public struct Injected<T>
    {
        /// <summary>Gets the service.</summary>
        public T Service => ServiceLocator.Current.GetInstance<T>();

        /// <summary>Gets an accessor that resolves the service each time it is called.</summary>
        public ServiceAccessor<T> Accessor => () => ServiceLocator.Current.GetInstance<T>();
    }
}
