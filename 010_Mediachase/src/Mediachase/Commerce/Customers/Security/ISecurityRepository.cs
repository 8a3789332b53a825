using Mediachase.Commerce.Security;
using System.Collections.Generic;

using SecurityPermission = Mediachase.Commerce.Security.SecurityPermission;
using SecurityRole = Mediachase.Commerce.Security.SecurityRole;

namespace Mediachase.Commerce.Customers.Security
{
    /// <summary>
    /// This interface define needed methods from CRM providers, use to integrate with catalog and CRM
    /// </summary>
    public interface ISecurityRepository
    {
        /// <summary>
        /// list User all SecurityRole Assignments
        /// </summary>
        /// <param name="principal">user</param>
        /// <returns>User all SecurityRole Assignments</returns>
        IEnumerable<SecurityRoleAssignment> ListUserSecurityRoleAssignments(Mediachase.Commerce.Security.Principal principal);

        /// <summary>
        /// Inserts the security role assignments, (SecurityRole and User relations).
        /// </summary>
        /// <param name="roleAssignment">The role assignment.</param>
        void InsertSecurityRoleAssignments(SecurityRoleAssignment roleAssignment);

        /// <summary>
        /// Removes the security role assignments, (SecurityRole and User relations).
        /// </summary>
        /// <param name="roleAssignment">The role assignment.</param>
        void RemoveSecurityRoleAssignments(SecurityRoleAssignment roleAssignment);

        /// <summary>
        /// Rotes the SecurityRole have assignments.
        /// </summary>
        /// <param name="roleName">user SecurityRole</param>
        /// <returns>true if a principal have a SecurityRole assignments </returns>
        bool RoleHaveAssignments(string roleName);

        /// <summary>
        /// list All Registered Roles
        /// </summary>
        /// <returns>All Registered Roles</returns>
        IEnumerable<SecurityRole> ListAllRegisteredRoles();

        /// <summary>
        /// load the SecurityRole information
        /// </summary>
        /// <param name="roleName">SecurityRole name</param>
        /// <returns>the SecurityRole information</returns>
        SecurityRole LoadRole(string roleName);

        /// <summary>
        /// creates the SecurityRole.
        /// </summary>
        /// <param name="roleName">name of SecurityRole</param>
        /// <param name="permissions">list of SecurityRole permission</param>
        /// <returns>creates SecurityRole</returns>
        SecurityRole CreateRole(string roleName, IEnumerable<SecurityPermission> permissions);

        /// <summary>
        /// Adds the special permission to role relation.
        /// </summary>
        /// <param name="role">The security role.</param>
        /// <param name="permission">SecurityRole permission</param>
        /// <returns>The new added role, with all permissions</returns>
        SecurityRole AddRolePermission(SecurityRole role, SecurityPermission permission);

        /// <summary>
        /// Removes the role permission to role relation.
        /// </summary>
        /// <param name="role">The security role.</param>
        /// <param name="permission">SecurityRole permission</param>
        /// <returns>The new removed role, without the permission</returns>
        SecurityRole RemoveRolePermission(SecurityRole role, SecurityPermission permission);

        /// <summary>
        /// remove the user special role.
        /// </summary>
        /// <param name="roleName">SecurityRole name</param>
        void DeleteRole(string roleName);
    }
}
