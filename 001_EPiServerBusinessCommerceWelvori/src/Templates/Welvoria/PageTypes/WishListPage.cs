/*
 * Registers a page type for a user's wish list with no properties beyond the Welvoria base; its
 * GUID identifies stored pages and Order 1500 sorts it for editors.
 */
namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.PageTypes
{
    using EPiServer.DataAnnotations;
    using EPiServer.Framework.Localization;

    [ContentType(
        DisplayName = "Wish List Page", 
        GUID = "e3c6a37a-6aa6-4a89-8ba7-82d14ea51426", 
        Description = "Page displays user's wish list", 
        GroupName = "Welvoria", 
        Order = 1500, 
        AvailableInEditMode = true)]
    public class WishListPage : WelvoriaPage
    {
    }
}
