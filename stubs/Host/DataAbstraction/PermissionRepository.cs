// Stands in for the CMS host framework: the users and roles given each permission, kept in memory.
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using EPiServer.Security;
using EPiServer.ServiceLocation;

namespace EPiServer.DataAbstraction
{
    [ServiceConfiguration(ServiceType = typeof(PermissionRepository), Lifecycle = ServiceInstanceScope.Singleton)]
    public class PermissionRepository
    {
        private readonly ConcurrentDictionary<PermissionType, SecurityEntity[]> _store = new ConcurrentDictionary<PermissionType, SecurityEntity[]>();

        public virtual Task<IEnumerable<SecurityEntity>> GetPermissionsAsync(PermissionType permissionType)
        {
            IEnumerable<SecurityEntity> result = _store.TryGetValue(permissionType, out var entities) ? entities : new SecurityEntity[0];
            return Task.FromResult(result);
        }

        public virtual Task SavePermissionsAsync(PermissionType permissionType, IEnumerable<SecurityEntity> securityEntities)
        {
            _store[permissionType] = (securityEntities ?? Enumerable.Empty<SecurityEntity>()).Distinct().ToArray();
            return Task.CompletedTask;
        }
    }
}
