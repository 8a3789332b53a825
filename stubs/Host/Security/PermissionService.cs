// Stands in for the CMS host framework: answers whether a principal holds a permission.
using System.Linq;
using System.Security.Principal;
using EPiServer.DataAbstraction;
using EPiServer.ServiceLocation;

namespace EPiServer.Security
{
    /// <summary>
    /// A principal holds a permission when it, or one of its roles, is among the entities saved for it.
    /// </summary>
    [ServiceConfiguration(ServiceType = typeof(PermissionService), Lifecycle = ServiceInstanceScope.Singleton)]
    public class PermissionService
    {
        private readonly PermissionRepository _repository;

        public PermissionService(PermissionRepository repository)
        {
            _repository = repository;
        }

        public virtual bool IsPermitted(IPrincipal principal, PermissionType permission)
        {
            if (principal == null || permission == null)
            {
                return false;
            }
            var name = principal.Identity?.Name;
            return _repository.GetPermissionsAsync(permission).Result.Any(e =>
                e.EntityType == SecurityEntityType.Role ? principal.IsInRole(e.Name) : string.Equals(e.Name, name, System.StringComparison.OrdinalIgnoreCase));
        }
    }
}
