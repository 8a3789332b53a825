using System.Collections.Generic;
using System.Web.Security;

namespace Mediachase.Commerce.Security
{
    /// <summary>
    /// provide all management of customer role security
    /// </summary>
    [System.Obsolete("Security is now managed in EPiServer.Security.  Will remain at least until October 2016.")]
    public interface IRoleManagement
    {
        /// <summary>
        /// list User all SecurityRole Assignments
        /// </summary>
        /// <param name="user">user</param>
        /// <returns>User all SecurityRole Assignments</returns>
        IEnumerable<SecurityRoleAssignment> ListUserRoleAssigments(MembershipUser user);

        /// <summary>
        /// load the SecurityRole information
        /// </summary>
        /// <param name="roleName">SecurityRole name</param>
        /// <returns>the SecurityRole information</returns>
        SecurityRole GetRoleByName(string roleName);

        /// <summary>
        /// creates the SecurityRole.
        /// </summary>
        /// <param name="roleName">name of SecurityRole</param>
        /// <param name="permissions">list of SecurityRole permission</param>
        /// <returns>creates SecurityRole</returns>
        SecurityRole CreateRole(string roleName, IEnumerable<SecurityPermission> permissions);

        /// <summary>
        /// Updates the SecurityRole permissions .
        /// </summary>
        /// <param name="role">SecurityRole </param>
        /// <returns>Updates SecurityRole</returns>
        SecurityRole UpdateRole(SecurityRole role);

        /// <summary>
        /// remove the user special role.
        /// </summary>
        /// <param name="roleName">SecurityRole name</param>
        void DeleteRole(string roleName);

        /// <summary>
        /// Creates the user role assignments.
        /// </summary>
        /// <param name="roleAssignment">The role assignment.</param>
        void CreateUserRoleAssignments(SecurityRoleAssignment roleAssignment);

        /// <summary>
        /// Removes the user role assignments.
        /// </summary>
        /// <param name="roleAssignment">The role assignment.</param>
        void RemoveUserRoleAssignments(SecurityRoleAssignment roleAssignment);

        /// <summary>
        /// list All Registered Roles
        /// </summary>
        /// <returns>All Registered Roles</returns>
        /// <remarks>
        /// Roles also includes those SecurityRoles that not have any SecurityRole permission.
        /// </remarks>
        IEnumerable<SecurityRole> GetAllRegisteredRoles();

        /// <summary>
        /// creates user default SecurityPrincipal.
        /// </summary>
        /// <param name="user">user</param>
        /// <returns>user SecurityPrincipal</returns>
        IEnumerable<Principal> DeployPrincipalByUser(MembershipUser user);

        /// <summary>
        /// Returns and expands the user security info.
        /// </summary>
        /// <param name="user">user</param>
        /// <returns>user SecurityPrincipal</returns>
        /// <remarks>
        /// User becomes owner of his SecurityPrincipal.
        /// </remarks>
        Principal GetPrincipalByUser(MembershipUser user);
    }
}
