// Stands in for the CMS host framework: finds roles and the roles of a user, from the role provider.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Security;
using EPiServer.ServiceLocation;

namespace EPiServer.Security
{
    /// <summary>
    /// Answers role queries from the configured role provider; with roles disabled there are none.
    /// </summary>
    [ServiceConfiguration(ServiceType = typeof(SecurityEntityProvider), Lifecycle = ServiceInstanceScope.Singleton)]
    public class SecurityEntityProvider
    {
        public virtual IEnumerable<SecurityEntity> SearchRoles(string partOfValue)
        {
            if (!Roles.Enabled)
            {
                return Enumerable.Empty<SecurityEntity>();
            }
            return Roles.GetAllRoles()
                .Where(r => string.IsNullOrEmpty(partOfValue) || r.IndexOf(partOfValue, StringComparison.OrdinalIgnoreCase) >= 0)
                .Select(r => new SecurityEntity(r, SecurityEntityType.Role))
                .ToList();
        }

        public virtual IEnumerable<string> GetRolesForUser(string userName)
        {
            return Roles.Enabled ? Roles.GetRolesForUser(userName) : Enumerable.Empty<string>();
        }
    }
}
