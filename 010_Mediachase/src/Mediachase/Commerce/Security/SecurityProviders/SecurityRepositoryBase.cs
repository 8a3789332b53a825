using System;
using System.Collections.Generic;

namespace Mediachase.Commerce.Security.SecurityProviders
{
    /// <summary>
    /// Class SecurityRepositoryBase.
    /// </summary>
    public abstract class SecurityRepositoryBase
    {
        #region SecurityProviderBase
        /// <summary>
        /// Lists all global roles of the principal.
        /// </summary>
        /// <param name="principal">The principal.</param>
        /// <returns>IEnumerable&lt;SecurityRole&gt;.</returns>
        public abstract IEnumerable<SecurityRole> ListAllPrincipalGlobalRoles(Principal principal);

        /// <summary>
        /// Lists all principal rolles.
        /// </summary>
        /// <param name="principal">The principal.</param>
        /// <param name="scope">The scope.</param>
        /// <returns>IEnumerable&lt;SecurityRole&gt;.</returns>
        public abstract IEnumerable<SecurityRole> ListAllPrincipalRoles(Principal principal, string scope);

        /// <summary>
        /// Lists all principal rolles.
        /// </summary>
        /// <param name="principal">The principal.</param>
        /// <param name="scope">The scope.</param>
        /// <param name="checkMode">The check mode.</param>
        /// <returns>IEnumerable&lt;SecurityRole&gt;.</returns>
        public abstract IEnumerable<SecurityRole> ListAllPrincipalRoles(Principal principal, string scope, int checkMode);


        /// <summary>
        /// Lists all principal rolles. For global and not global roles
        /// </summary>
        /// <param name="principal">The principal.</param>
        /// <returns>IEnumerable&lt;SecurityRole&gt;.</returns>
        public abstract IEnumerable<SecurityRole> ListAllPrincipalRoles(Principal principal);

        /// <summary>
        /// Gets all defined scopes for principal role.
        /// </summary>
        /// <param name="principal">The principal.</param>
        /// <param name="role">The role.</param>
        /// <returns>IEnumerable&lt;System.Object&gt;.</returns>
        public abstract IEnumerable<object> GetAllDefinedScopesForPrincipalRole(Principal principal, SecurityRole role);

        /// <summary>
        /// Gets the check mode for scope.
        /// </summary>
        /// <param name="principal">The principal.</param>
        /// <param name="role">The role.</param>
        /// <param name="scope">The scope.</param>
        /// <returns>System.Nullable&lt;System.Int32&gt;.</returns>
        public abstract int? GetCheckModeForScope(Principal principal, SecurityRole role, string scope);

        /// <summary>
        /// Roles the have assignments.
        /// </summary>
        /// <param name="roleName">Name of the role.</param>
        /// <returns><c>true</c> if the role has assignments, <c>false</c> otherwise.</returns>
        public abstract bool RoleHaveAssignments(string roleName);

        /// <summary>
        /// Assigns the role.
        /// </summary>
        /// <param name="principal">The principal.</param>
        /// <param name="role">The role.</param>
        public abstract void AssignPrincipalToRole(Principal principal, SecurityRole role);

        /// <summary>
        /// Assigns the role.
        /// </summary>
        /// <param name="principal">The principal.</param>
        /// <param name="role">The role.</param>
        /// <param name="scope">The scope.</param>
        /// <param name="scheckMode">The scheck mode.</param>
        public abstract void AssignPrincipalToRole(Principal principal, SecurityRole role, string scope, int? scheckMode);

        /// <summary>
        /// Deletes the role.
        /// </summary>
        /// <param name="principal">The principal.</param>
        /// <param name="role">The role.</param>
        public abstract void DeleteAllRoleAssignment(Principal principal, SecurityRole role);

        /// <summary>
        /// Deletes the role with global scope.
        /// </summary>
        /// <param name="principal">The principal.</param>
        /// <param name="role">The role.</param>
        public abstract void DeleteGlobalRoleAssignment(Principal principal, SecurityRole role);

        /// <summary>
        /// Deletes the role with specified scope.
        /// </summary>
        /// <param name="principal">The principal.</param>
        /// <param name="role">The role.</param>
        /// <param name="scope">The scope.</param>
        public abstract void DeleteRoleAssignment(Principal principal, SecurityRole role, string scope);
        #endregion

        #region IRoleManagement
        /// <summary>
        /// Lists all registered roles.
        /// </summary>
        /// <returns>IEnumerable&lt;SecurityRole&gt;.</returns>
        public abstract IEnumerable<SecurityRole> ListAllRegisteredRoles();

        /// <summary>
        /// Loads the role.
        /// </summary>
        /// <param name="roleName">Name of the role.</param>
        /// <returns>SecurityRole.</returns>
        public abstract SecurityRole LoadRole(string roleName);

        /// <summary>
        /// Creates the role.
        /// </summary>
        /// <param name="roleName">Name of the role.</param>
        /// <param name="permissions">The permissions.</param>
        /// <returns>SecurityRole.</returns>
        public abstract SecurityRole CreateRole(string roleName, IEnumerable<SecurityPermission> permissions);

        /// <summary>
        /// Adds the role permission.
        /// </summary>
        /// <param name="role">The role.</param>
        /// <param name="permission">The permission.</param>
        /// <returns>SecurityRole.</returns>
        public abstract SecurityRole AddRolePermission(SecurityRole role, SecurityPermission permission);

        /// <summary>
        /// Removes the role permission.
        /// </summary>
        /// <param name="role">The role.</param>
        /// <param name="permission">The permission.</param>
        /// <returns>SecurityRole.</returns>
        public abstract SecurityRole RemoveRolePermission(SecurityRole role, SecurityPermission permission);

        /// <summary>
        /// Deletes the role.
        /// </summary>
        /// <param name="roleName">Name of the role.</param>
        public abstract void DeleteRole(string roleName);
        #endregion
    }
}
