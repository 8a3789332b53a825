/*
 * Registers an order-history page type with no properties of its own; the GUID identifies stored
 * pages and Order 1000 places it among the types offered to editors.
 */
namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.PageTypes
{
    using EPiServer.DataAnnotations;
    using EPiServer.Framework.Localization;

    [ContentType(
        DisplayName = "My Orders Page", 
        GUID = "fdf5d6b6-01f5-45a2-aa9a-84b61bd7ab21", 
        Description = "Page displays order history.", 
        GroupName = "Welvoria", 
        Order = 1000, 
        AvailableInEditMode = true)]
    public class MyOrdersPage : WelvoriaPage
    {
    }
}
