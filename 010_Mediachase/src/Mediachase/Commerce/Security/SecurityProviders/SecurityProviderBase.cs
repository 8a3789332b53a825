using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Security;
using System.Web.UI;

namespace Mediachase.Commerce.Security.SecurityProviders
{
    /// <summary>
    /// Class SecurityProviderBase.
    /// </summary>
    public abstract class SecurityProviderBase : ISecurityCheck, IRoleManagement
    {
        #region ISecurityCheck Members

        #region IRoleManagement
        /// <summary>
        /// Updates the role.
        /// </summary>
        /// <param name="role">The role.</param>
        /// <returns>SecurityRole.</returns>
        /// <exception cref="System.ArgumentNullException">role</exception>
        public virtual SecurityRole UpdateRole(SecurityRole role)
        {
            if (role == null)
                throw new ArgumentNullException("role");

            SecurityRole existingRole = Repository.LoadRole(role.RoleName);
            // With no stored role of this name, work from a new SecurityRole of the same name
            // instead of failing.
            if (existingRole == null)
                existingRole = new SecurityRole(role.RoleName);

            // Returns the items of left whose PermissionName has no match in right, compared by
            // name only. For example, left {Read, Write} and right {Write, Delete} yields {Read}.
            // A name repeated in left is returned once for each repeat.
            Func<IEnumerable<SecurityPermission>, IEnumerable<SecurityPermission>, IEnumerable<SecurityPermission>> checkPerms =
            (left, right) => left
                .GroupJoin(right, x => x.PermissionName, y => y.PermissionName, (x, y) => new { left = x, rightColl = y })
                .SelectMany(x => x.rightColl.DefaultIfEmpty(), (x, y) => new { left = x.left, needAction = y == null })
                .Where(x => x.needAction)
                .Select(x => x.left);

            // Removing unused item
            foreach (var deletedItem in checkPerms(existingRole.Permissions, role.Permissions))
            {
                // Keep the instance the repository returns, so later removals and the add pass
                // work on the updated role.
                existingRole = Repository.RemoveRolePermission(existingRole, deletedItem);
            }

            // Addding new item
            foreach (var newItem in checkPerms(role.Permissions, existingRole.Permissions))
            {
                // This pass is evaluated only now, so it compares against the role as it stands
                // after the removals. Each added permission replaces existingRole with the
                // returned instance.
                existingRole = Repository.AddRolePermission(existingRole, newItem);
            }

            // This is the instance from the last repository call, or the loaded or new role if
            // there was nothing to change.
            return existingRole;
        }

        /// <summary>
        /// Determines whether the specified MembershipUser has user role.
        /// </summary>
        /// <param name="user">The MembershipUser</param>
        /// <param name="role">The role.</param>
        /// <param name="checkParams">The check params.</param>
        /// <returns><c>true</c> if [has user role] [the specified MembershipUser]; otherwise, <c>false</c>.</returns>
        /// <exception cref="System.NullReferenceException">user</exception>
        /// <exception cref="System.ArgumentNullException">role</exception>
        public virtual bool HasUserRole(MembershipUser user, SecurityRole role, IEnumerable<object> checkParams)
        {
            if (user == null)
                throw new NullReferenceException("user");
            if (role == null)
                throw new ArgumentNullException("role");

            // Membership matches on RoleName alone. checkParams plays no part in this base check.
            return GetAllUserRoles(user).Any(x => x.RoleName == role.RoleName);

        }

        /// <summary>
        /// Determines whether the specified user has user role.
        /// </summary>
        /// <param name="user">The user.</param>
        /// <param name="role">The role.</param>
        /// <param name="scope">The scope.</param>
        /// <param name="checkParams">The check params.</param>
        /// <returns><c>true</c> if the specified user has user role; otherwise, <c>false</c>.</returns>
        /// <exception cref="System.NullReferenceException">user</exception>
        /// <exception cref="System.ArgumentNullException">role</exception>
        public virtual bool HasUserRole(MembershipUser user, SecurityRole role, object scope, IEnumerable<object> checkParams)
        {
            if (user == null)
                throw new NullReferenceException("user");
            if (role == null)
                throw new ArgumentNullException("role");

            // Only the roles the repository lists for this scope are matched, again by RoleName
            // alone. checkParams is not consulted.
            return GetAllUserRoles(user, scope).Any(x => x.RoleName == role.RoleName);
        }

        /// <summary>
        /// Gets the role by name.
        /// </summary>
        /// <param name="roleName">Name of the role.</param>
        /// <returns>SecurityRole.</returns>
        public virtual SecurityRole GetRoleByName(string roleName)
        {
            // Getting role from persistent repository
            return Repository.LoadRole(roleName);
        }

        /// <summary>
        /// Creates the role.
        /// </summary>
        /// <param name="roleName">Name of the role.</param>
        /// <param name="permissions">The permissions.</param>
        /// <returns>SecurityRole.</returns>
        public virtual SecurityRole CreateRole(string roleName, IEnumerable<SecurityPermission> permissions)
        {
            // Role creation, including its initial permissions, is left entirely to the
            // repository.
            SecurityRole role = Repository.CreateRole(roleName, permissions);
            return role;
        }

        /// <summary>
        /// Deletes the role.
        /// </summary>
        /// <param name="roleName">Name of the role.</param>
        /// <exception cref="System.OperationCanceledException">
        /// role have assignments
        /// or
        /// role not found
        /// </exception>
        public virtual void DeleteRole(string roleName)
        {
            // Roles still assigned to any principal are refused before anything is deleted.
            if (Repository.RoleHaveAssignments(roleName))
                throw new OperationCanceledException("role have assignments");

            if (roleName == null)
                throw new OperationCanceledException("role not found");

            Repository.DeleteRole(roleName);
        }

        /// <summary>
        /// Return all roles, defined for member
        /// </summary>
        /// <param name="user">The MembershipUser</param>
        /// <returns>Array of roles</returns>
        /// <exception cref="System.ArgumentNullException">user</exception>
        public virtual IEnumerable<SecurityRole> GetAllUserRoles(MembershipUser user)
        {
            if (user == null)
                throw new ArgumentNullException("user");

            // Getting identity for each user
            IEnumerable<Principal> principals = DeployPrincipalByUser(user);

            // The roles of every principal deployed for the user are concatenated. A role held
            // through two principals appears twice. ToArray queries the repository once here
            // rather than on each enumeration.
            return principals.SelectMany(x => Repository.ListAllPrincipalRoles(x)).ToArray();
        }

        /// <summary>
        /// Return all roles, defined for member in specified scope. You can get scope for supported object by calling CreateSecurityScope method of a provider
        /// </summary>
        /// <param name="user">The MembershipUser</param>
        /// <param name="scopeObj">User scope</param>
        /// <returns>Array of roles</returns>
        /// <exception cref="System.NullReferenceException">user</exception>
        public virtual IEnumerable<SecurityRole> GetAllUserRoles(MembershipUser user, object scopeObj)
        {
            if (user == null)
                throw new NullReferenceException("user");

            // Getting principals for each user
            IEnumerable<Principal> principals = DeployPrincipalByUser(user);

            // Creating scope object wrapper
            IHierarchyData scope = GetSecurityScope(scopeObj);

            // When the scope object maps to no hierarchy node, a null path is passed to the
            // repository.
            return principals.SelectMany(x => Repository.ListAllPrincipalRoles(x, scope != null ? scope.Path : null)).ToArray();
        }

        /// <summary>
        /// Return all registered roles
        /// </summary>
        /// <returns>Array of roles</returns>
        public virtual IEnumerable<SecurityRole> GetAllRegisteredRoles()
        {
            // Lists every role defined in the repository, whether or not anyone is assigned to it.
            return Repository.ListAllRegisteredRoles();
        }
        #endregion

        #endregion

        #region Abstract Members

        #region ISecurityCheck Members
        /// <summary>
        /// Gets a value indicating whether [permission check enable].
        /// </summary>
        /// <value><c>true</c> if [permission check enable]; otherwise, <c>false</c>.</value>
        public abstract bool PermissionCheckEnable { get; }

        /// <summary>
        /// Checks user for particular permission
        /// </summary>
        /// <param name="user">The MembershipUser</param>
        /// <param name="permission">Permission name.</param>
        /// <param name="checkParams">Check params.</param>
        /// <returns>If check passed returns <c>true</c>; otherwise <c>false</c>.</returns>
        public abstract bool CheckPermission(MembershipUser user, string permission, IEnumerable<object> checkParams);

        /// <summary>
        /// Check particular permission for user in not-global scope you can get scope by calling CreateSecurityScope for supported object
        /// </summary>
        /// <param name="user">The MembershipUser</param>
        /// <param name="permission">Permission name.</param>
        /// <param name="scopeObj">Scope object.</param>
        /// <param name="checkParams">Check params.</param>
        /// <returns>If check passed returns <c>true</c>; otherwise <c>false</c>.</returns>
        public abstract bool CheckPermission(MembershipUser user, string permission, object scopeObj, IEnumerable<object> checkParams);
        #endregion

        #region IRoleManagement Members
        /// <summary>
        /// Removes user from role
        /// </summary>
        /// <param name="user">The MembershipUser</param>
        /// <param name="role">The role.</param>
        public abstract void RemoveUserFromRole(MembershipUser user, SecurityRole role);

        /// <summary>
        /// Removes user from role in not-global scope you can get scope by calling CreateSecurityScope for supported object
        /// </summary>
        /// <param name="user">The MembershipUser</param>
        /// <param name="role">The role.</param>
        /// <param name="scopeObj">Scope object.</param>
        public abstract void RemoveUserFromRole(MembershipUser user, SecurityRole role, object scopeObj);

        /// <summary>
        /// Adds user to role in not-global scope you can get scope by calling CreateSecurityScope for supported object
        /// </summary>
        /// <param name="user">The MembershipUser</param>
        /// <param name="role">The role.</param>
        /// <param name="scopeObj">Scope object.</param>
        public abstract void AddUserToRole(MembershipUser user, SecurityRole role, object scopeObj);

        /// <summary>
        /// Adds user to global role
        /// </summary>
        /// <param name="user">The MembershipUser</param>
        /// <param name="role">The role.</param>
        public abstract void AddUserToRole(MembershipUser user, SecurityRole role);
        #endregion

        /// <summary>
        /// Gets the repository.
        /// </summary>
        /// <value>The repository.</value>
        protected abstract SecurityRepositoryBase Repository { get; }

        /// <summary>
        /// Creates the security scope.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        /// <returns>System.Object.</returns>
        public abstract object CreateSecurityScope(object parameter);

        /// <summary>
        /// Deploys principal by user.
        /// </summary>
        /// <param name="user">The MembershipUser</param>
        /// <returns>IEnumerable&lt;Principal&gt;.</returns>
        public abstract IEnumerable<Principal> DeployPrincipalByUser(MembershipUser user);

        /// <summary>
        /// Return principal, associated with particular provider
        /// </summary>
        /// <param name="user">The MembershipUser</param>
        /// <returns>Principal</returns>
        public abstract Principal GetPrincipalByUser(MembershipUser user);

        /// <summary>
        /// Return security scope, associated with particular object
        /// </summary>
        /// <param name="scope">Object</param>
        /// <returns>Scope</returns>
        protected abstract IHierarchyData GetSecurityScope(object scope);
        #endregion
    }
}
