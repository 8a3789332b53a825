using System.Collections.Generic;
using System.Linq;
using System.Web.Security;
using Mediachase.Commerce.Customers;
using Mediachase.Commerce.Customers.Security;
using Mediachase.Commerce.Security;
using Xunit;

namespace Commerce.Tests.Part010
{
    public class CustomerSecurityProviderTests
    {
        /// <summary>Keeps roles and assignments in memory in place of the security tables.</summary>
        private class MemoryRepository : ISecurityRepository
        {
            public readonly List<SecurityRoleAssignment> Assignments = new List<SecurityRoleAssignment>();
            public readonly Dictionary<string, SecurityRole> Roles = new Dictionary<string, SecurityRole>();

            public IEnumerable<SecurityRoleAssignment> ListUserSecurityRoleAssignments(Principal principal) => Assignments.Where(x => x.Principal.Identity == principal.Identity).ToList();
            public void InsertSecurityRoleAssignments(SecurityRoleAssignment roleAssignment) => Assignments.Add(roleAssignment);
            public void RemoveSecurityRoleAssignments(SecurityRoleAssignment roleAssignment) => Assignments.Remove(roleAssignment);
            public bool RoleHaveAssignments(string roleName) => Assignments.Any(x => x.RoleName == roleName);
            public IEnumerable<SecurityRole> ListAllRegisteredRoles() => Roles.Values;
            public SecurityRole LoadRole(string roleName) => Roles.TryGetValue(roleName, out var role) ? role : null;
            public SecurityRole CreateRole(string roleName, IEnumerable<SecurityPermission> permissions) => Roles[roleName] = new SecurityRole(roleName, permissions ?? new SecurityPermission[0]);
            public SecurityRole AddRolePermission(SecurityRole role, SecurityPermission permission) => Roles[role.RoleName] = new SecurityRole(role.RoleName, role.Permissions.Concat(new[] { permission }).ToList());
            public SecurityRole RemoveRolePermission(SecurityRole role, SecurityPermission permission) => Roles[role.RoleName] = new SecurityRole(role.RoleName, role.Permissions.Where(x => !x.Equals(permission)).ToList());
            public void DeleteRole(string roleName) => Roles.Remove(roleName);
        }

        private class Provider : CustomerSecurityProvider
        {
            public readonly MemoryRepository Memory = new MemoryRepository();

            public Provider() : base(new CustomerOptions())
            {
            }

            protected override ISecurityRepository Repository => Memory;

            public override IEnumerable<Principal> DeployPrincipalByUser(MembershipUser user) => new[] { Principal.CreateInstance(user.UserName) };
        }

        private class User : MembershipUser
        {
            public override string UserName => "anna";
        }

        private static Provider ViewerProvider()
        {
            var provider = new Provider();
            provider.CreateRole("Viewer", new[] { new SecurityPermission("order:mng:view") });
            provider.CreateUserRoleAssignments(new GlobalRoleAssignment(Principal.CreateInstance("anna"), "Viewer"));
            return provider;
        }

        [Fact]
        public void A_global_role_grants_its_permissions_and_no_others()
        {
            var provider = ViewerProvider();

            Assert.True(provider.CheckPermission(new User(), "order:mng:view", null));
            Assert.True(provider.CheckPermission(new User(), " order:mng:view ", null));
            Assert.False(provider.CheckPermission(new User(), "order:mng:delete", null));
        }

        [Fact]
        public void A_role_unset_on_a_scope_denies_there_though_a_global_role_grants()
        {
            var provider = ViewerProvider();
            var scope = new CustomerSecurityScope("5");
            provider.CreateUserRoleAssignments(new ScopeRoleAssignment(Principal.CreateInstance("anna"), "Viewer", scope, SecurityCheckMode.UnsetRole));

            Assert.False(provider.CheckPermission(new User(), "order:mng:view", new CustomerSecurityScope("5")));
            Assert.True(provider.CheckPermission(new User(), "order:mng:view", new CustomerSecurityScope("6")));
        }
    }
}
