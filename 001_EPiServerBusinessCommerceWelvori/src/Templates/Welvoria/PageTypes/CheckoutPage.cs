using EPiServer.DataAnnotations;

namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.PageTypes
{
    /// <summary>
    /// Check out page
    /// </summary>
    [ContentType(GUID = "7d1e89b0-2a6f-4cb3-926f-da3f9d9414e9", DisplayName = "Checkout Page", Description = "A Page which is used for customer to check out goods", GroupName = "Welvoria", AvailableInEditMode = true, Order = 2100)]
    public class CheckoutPage : WelvoriaPage
    {
    }
}
