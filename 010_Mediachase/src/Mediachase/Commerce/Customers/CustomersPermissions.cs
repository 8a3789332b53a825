using EPiServer.Security;
using EPiServer.ServiceLocation;

namespace Mediachase.Commerce.Customers
{
    /// <summary>
    /// Permissions for managing customers, reached through <see cref="Permissions.Customers"/>.
    /// </summary>
    [PermissionTypes]
    [ServiceConfiguration(Lifecycle = ServiceInstanceScope.Transient)]
    public class CustomersPermissions
    {
    }
}
