using System;
using System.Linq;
using EPiServer.Business.Commerce.Welvoria;
using EPiServer.Data.Dynamic;
using Xunit;

namespace Commerce.Tests.Part001
{
    public class WelvoriaFactoryTests
    {
        [Fact]
        public void SavesTheSiteSettingsOnceAndTellsTheListeners()
        {
            int changes = 0;
            EventHandler listener = (sender, e) => changes++;
            WelvoriaFactory.Changed += listener;
            try
            {
                var factory = WelvoriaFactory.Instance;
                factory.Setting.IsGiftCardViewConfigured = true;
                factory.Save();
                factory.Setting.IsOrganizationViewConfigured = true;
                factory.Save();

                var stored = DynamicDataStoreFactory.Instance.GetStore(typeof(WelvoriaSettings)).LoadAll<WelvoriaSettings>().Single();
                Assert.True(stored.IsGiftCardViewConfigured);
                Assert.True(stored.IsOrganizationViewConfigured);
                Assert.Equal(2, changes);
            }
            finally
            {
                WelvoriaFactory.Changed -= listener;
            }
        }
    }
}
