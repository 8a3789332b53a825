using System;
using System.Web.Security;
using Commerce.Tests.Part010;
using EPiServer.Business.Commerce.Welvoria.Controllers;
using Mediachase.Commerce.Customers;
using Xunit;

namespace Commerce.Tests.Part001
{
    [Collection("ServiceLocator")]
    public class ConnectWithFacebookControllerTests
    {
        [Fact]
        public void CreatesNoMemberFromDataWithoutANameOrWithARepeatedField()
        {
            var controller = ConnectWithFacebookController.Instance;

            Assert.Null(controller.Connect("{\"email\":\"ann@example.com\",\"firstName\":\"Ann\"}", "Facebook"));
            Assert.Null(controller.Connect("{\"firstName\":\"Ann\",\"lastName\":\"Berg\"}", "Facebook"));
            // A field given twice is refused and logged rather than thrown.
            Assert.Null(controller.Connect("{\"email\":\"ann@example.com\",\"email\":\"bo@example.com\",\"firstName\":\"Ann\",\"lastName\":\"Berg\"}", "Facebook"));
        }

        [Fact]
        public void CreatesAMemberInTheRegisteredRolesWithItsContactOnceForEachAddress()
        {
            Part012.WebsiteTests.SetApplicationPaths();
            using (new CommerceDatabaseHost("ReadWrite"))
            {
                // The customer membership and role providers, as the back office's tests make them System.Web's.
                Part007.CustomerMembershipTests.UseCustomerProviders();
                foreach (var role in new[] { "Everyone", "Registered" })
                {
                    if (!Roles.RoleExists(role))
                        Roles.CreateRole(role);
                }
                string suffix = Guid.NewGuid().ToString("N").Substring(0, 8);
                var controller = ConnectWithFacebookController.Instance;

                var ann = controller.Connect("{\"email\":\"ann" + suffix + "@example.com\",\"firstName\":\"Ann\",\"lastName\":\"Berg\"}", "Facebook");
                var bo = controller.Connect("{\"email\":\"bo" + suffix + "@example.com\",\"firstName\":\"Bo\",\"lastName\":\"Lind\"}", "Facebook");
                Assert.NotEqual(ann.UserName, bo.UserName);
                Assert.Equal(12, ann.UserName.Length);
                Assert.Equal("FacebookUser", ann.Comment);
                Assert.True(Roles.IsUserInRole(ann.UserName, "Registered"));
                Assert.True(Roles.IsUserInRole(bo.UserName, "Everyone"));
                var contact = CustomerContext.Current.GetContactForUser(ann);
                Assert.Equal("Ann Berg", contact.FullName);
                Assert.Equal("ann" + suffix + "@example.com", contact.Email);
                Assert.Equal("Facebook", contact.RegistrationSource);

                // The same address again is the member made before.
                Assert.Equal(ann.UserName, controller.Connect("{\"email\":\"ann" + suffix + "@example.com\",\"firstName\":\"Ann\",\"lastName\":\"Berg\"}", "Facebook").UserName);
            }
        }
    }
}
