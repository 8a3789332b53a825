using System.Net;
using Commerce.Tests.Part007;
using Xunit;

namespace Commerce.Tests.Part002
{
    /// <summary>
    /// Part 002's gadgets and REST store as the host's shell routes them in the back office running in xsp4 (the shell
    /// module "Commerce" of its web.config), for the administrator, who holds the role CmsEditors.
    /// </summary>
    [Collection("ServiceLocator")]
    public class ShellModuleSiteTests
    {
        [Fact]
        public void The_order_gadget_shows_its_settings_and_the_structure_store_lists_the_markets()
        {
            using (var site = new BackOfficeSiteTests())
            {
                const string gadget = "EPiServer/Commerce/OrderGadget/Index?gadgetId=5d7e1c7a-4b1e-4f7e-9a55-2d1d2a0e3b11";
                site.LogInAsAdministrator(gadget);
                var index = site.Client.GetAsync(gadget).Result;
                string html = index.Content.ReadAsStringAsync().Result;
                Assert.True(index.IsSuccessStatusCode, html);
                Assert.Contains("Update interval: 30", html);

                var store = site.Client.GetAsync("EPiServer/Commerce/stores/commercestructure/?query=getallmarkets").Result;
                Assert.Equal("application/json", store.Content.Headers.ContentType.MediaType);
                Assert.Contains("{\"MarketId\":\"DEFAULT\",\"MarketName\":\"Default Market\"}", store.Content.ReadAsStringAsync().Result);

                // A controller that the module does not have is not found.
                Assert.Equal(HttpStatusCode.NotFound, site.Client.GetAsync("EPiServer/Commerce/NoSuch/Index").Result.StatusCode);
            }
        }
    }
}
