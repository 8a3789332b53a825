using System;
using System.Collections.Generic;
using System.Web.Security;
using EPiServer.Framework;
using EPiServer.Framework.Initialization;
using EPiServer.ServiceLocation;
using Microsoft.Extensions.DependencyInjection;
using Mediachase.Commerce.Security;
using Xunit;

namespace Commerce.Tests.Part010
{
    /// <summary>
    /// Registers SecurityContext as scanning its [ServiceConfiguration] would, on the test provider
    /// that start-up would read from the CommerceFramework/Security section.
    /// </summary>
    [InitializableModule]
    public class SecurityContextTestServices : IConfigurableModule
    {
        public void ConfigureContainer(ServiceConfigurationContext context)
        {
            context.Services.AddTransient<ISecurityProvider>(locator => new SecurityContextTests.ViewOnlyProvider());
            context.Services.AddHttpContextOrThreadScoped<SecurityContext, SecurityContext>();
        }

        public void Initialize(InitializationEngine context)
        {
        }

        public void Uninitialize(InitializationEngine context)
        {
        }
    }

    [Collection("ServiceLocator")]
    public class SecurityContextTests : IDisposable
    {
        /// <summary>A provider that grants only "order:mng:view".</summary>
        public class ViewOnlyProvider : ISecurityProvider
        {
            public bool PermissionCheckEnable => true;
            public bool CheckPermission(MembershipUser user, string permission, object securityObj) => permission == "order:mng:view";
            public IEnumerable<SecurityRoleAssignment> ListUserRoleAssigments(MembershipUser user) => new SecurityRoleAssignment[0];
            public SecurityRole GetRoleByName(string roleName) => null;
            public SecurityRole CreateRole(string roleName, IEnumerable<SecurityPermission> permissions) => new SecurityRole(roleName, permissions);
            public SecurityRole UpdateRole(SecurityRole role) => role;
            public void DeleteRole(string roleName) { }
            public void CreateUserRoleAssignments(SecurityRoleAssignment roleAssignment) { }
            public void RemoveUserRoleAssignments(SecurityRoleAssignment roleAssignment) { }
            public IEnumerable<SecurityRole> GetAllRegisteredRoles() => new SecurityRole[0];
            public IEnumerable<Principal> DeployPrincipalByUser(MembershipUser user) => new[] { GetPrincipalByUser(user) };
            public Principal GetPrincipalByUser(MembershipUser user) => Principal.CreateInstance(user.UserName);
        }

        private class User : MembershipUser
        {
            public override string UserName => "anna";
        }

        private readonly InitializationEngine _engine;

        public SecurityContextTests()
        {
            _engine = new InitializationEngine(new[] { typeof(SecurityContextTests).Assembly });
            _engine.Initialize();
        }

        public void Dispose()
        {
            _engine.Uninitialize();
        }

        [Fact]
        public void Permission_checks_go_to_the_provider_of_the_current_context()
        {
            var located = SecurityContext.Current;
            var user = new User();

            Assert.True(located.SecurityCheckInstance.CheckPermission(user, "order:mng:view", null));
            Assert.False(located.SecurityCheckInstance.CheckPermission(user, "order:mng:delete", null));
            Assert.Equal("anna", located.GetPrincipalByUser(user).Identity);
            Assert.Throws<ArgumentNullException>(() => located.GetPrincipalByUser(null));

            // An assigned context answers until the assignment is cleared.
            var assigned = new SecurityContext(new ViewOnlyProvider());
            SecurityContext.Current = assigned;
            Assert.Same(assigned, SecurityContext.Current);
            SecurityContext.Current = null;
            Assert.Same(located, SecurityContext.Current);
        }
    }
}
