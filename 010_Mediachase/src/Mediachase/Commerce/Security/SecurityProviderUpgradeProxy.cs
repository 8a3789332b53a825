/*
 * Presents a permission checker and a role manager behind one ISecurityProvider by forwarding
 * every call to one of two held objects. Permission checks and PermissionCheckEnable go to the
 * ISecurityCheck. Role, assignment and principal operations go to the IRoleManagement. The object
 * constructor wraps a single provider that implements both interfaces, while the two-argument
 * constructor lets the two parts come from separate objects.
 */
using System;
using System.Collections.Generic;
using System.Web.Security;

namespace Mediachase.Commerce.Security
{
    public class SecurityProviderUpgradeProxy : ISecurityProvider
    {
        /// <summary>
        /// Both fields are set once in a constructor and never reassigned, so the routing is fixed
        /// at construction.
        /// </summary>
        private readonly ISecurityCheck _securityCheck;
        private readonly IRoleManagement _roleManagement;

        public bool PermissionCheckEnable
        {
            get { return _securityCheck.PermissionCheckEnable; }
        }

        public SecurityProviderUpgradeProxy(object securityProvider)
        {
            if (securityProvider == null)
                throw new ArgumentException("securityProvider");

            // Both casts throw InvalidCastException unless the object implements both interfaces,
            // so a provider lacking either one fails here rather than on first use.
            _securityCheck = (ISecurityCheck)securityProvider;
            _roleManagement = (IRoleManagement)securityProvider;
        }

        /// <summary>
        /// Use this overload when checking and role management live in different objects. Each
        /// argument is checked for null up front.
        /// </summary>
        public SecurityProviderUpgradeProxy(ISecurityCheck securityCheck, IRoleManagement roleManagement)
        {
            if (securityCheck == null)
                throw new ArgumentNullException("securityCheck");
            if (roleManagement == null)
                throw new ArgumentNullException("roleManagement");

            _securityCheck = securityCheck;
            _roleManagement = roleManagement;
        }

        /// <summary>
        /// These return the same instances the proxy forwards to.
        /// </summary>
        public ISecurityCheck SecurityCheckProvider
        {
            get { return _securityCheck; }
        }

        public IRoleManagement RoleManagementProvider
        {
            get { return _roleManagement; }
        }

        #region ISecurityCheck Implementation
        public bool CheckPermission(MembershipUser user, string permission, object securityObj)
        {
            return _securityCheck.CheckPermission(user, permission, securityObj);
        }
        #endregion

        #region IRoleManagement Implementation
        public SecurityRole GetRoleByName(string roleName)
        {
            return _roleManagement.GetRoleByName(roleName);
        }

        public SecurityRole CreateRole(string roleName, IEnumerable<SecurityPermission> permissions)
        {
            return _roleManagement.CreateRole(roleName, permissions);
        }

        public SecurityRole UpdateRole(SecurityRole role)
        {
            return _roleManagement.UpdateRole(role);
        }

        public void DeleteRole(string roleName)
        {
            _roleManagement.DeleteRole(roleName);
        }

        public IEnumerable<SecurityRoleAssignment> ListUserRoleAssigments(MembershipUser user)
        {
            return _roleManagement.ListUserRoleAssigments(user);
        }

        public void CreateUserRoleAssignments(SecurityRoleAssignment roleAssignment)
        {
            _roleManagement.CreateUserRoleAssignments(roleAssignment);
        }

        public void RemoveUserRoleAssignments(SecurityRoleAssignment roleAssignment)
        {
            _roleManagement.RemoveUserRoleAssignments(roleAssignment);
        }

        public IEnumerable<SecurityRole> GetAllRegisteredRoles()
        {
            return _roleManagement.GetAllRegisteredRoles();
        }
        #endregion

        #region Security Provider Upgrade Implementation
        /// <summary>
        /// Principal deployment and lookup are delegated to the role manager, not to the security
        /// check.
        /// </summary>
        public IEnumerable<Principal> DeployPrincipalByUser(MembershipUser user)
        {
            return _roleManagement.DeployPrincipalByUser(user);
        }

        public Principal GetPrincipalByUser(MembershipUser user)
        {
            return _roleManagement.GetPrincipalByUser(user);
        }
        #endregion
    }
}
