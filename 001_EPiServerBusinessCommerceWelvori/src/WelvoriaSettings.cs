/*
 * Three setup flags kept in the Dynamic Data Store, which AutomaticallyRemapStore remaps when this
 * class's properties change.
 */
using EPiServer.Data.Dynamic;

namespace EPiServer.Business.Commerce.Welvoria
{
    [EPiServerDataStore(AutomaticallyRemapStore = true)]
    public class WelvoriaSettings
    {
        public bool IsOrganizationViewConfigured { get; set; }

        public bool IsGiftCardViewConfigured { get; set; }

        public bool IsCommercePageTypesConfigured { get; set; }
    }
}
