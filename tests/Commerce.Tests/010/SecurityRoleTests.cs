using System;
using System.Configuration;
using EPiServer.Framework.Initialization;
using Mediachase.Commerce.Core;
using Xunit;

namespace Commerce.Tests.Part010
{
    [Collection("ServiceLocator")]
    public class SecurityRoleTests : IDisposable
    {
        private readonly InitializationEngine _engine;

        public SecurityRoleTests()
        {
            _engine = new InitializationEngine(new[] { typeof(SecurityRoleTests).Assembly });
            _engine.Initialize();
        }

        public void Dispose()
        {
            _engine.Uninitialize();
        }

        [Fact]
        public void Application_roles_come_from_the_options_when_the_configuration_file_defines_none()
        {
            Assert.Equal("Admins", AppRoles.AdminRole);
            Assert.Equal("Management Users", AppRoles.ManagerUserRole);
            Assert.Equal("Everyone", AppRoles.EveryoneRole);
            Assert.Equal("Registered", AppRoles.RegisteredRole);
        }

        [Fact]
        public void An_undefined_role_is_a_configuration_error()
        {
            Assert.Throws<ConfigurationErrorsException>(() => CoreConfiguration.Instance.GetRole("NoSuchRole"));
        }
    }
}
