using EPiServer.Business.Commerce.Welvoria.Controllers;
using Xunit;

namespace Commerce.Tests.Part001
{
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
    }
}
