/*
 * Registers the page type that shows the goods a user has selected, with no properties of its own;
 * the GUID identifies stored pages and Order 400 sorts it for editors.
 */
namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.PageTypes
{
    using EPiServer.DataAnnotations;
    using EPiServer.Framework.Localization;

    [ContentType(
        DisplayName = "Shopping Basket Page", 
        GUID = "1d08b785-be01-4b18-ba19-68a0838e0847", 
        Description = "A page which is used to display all goods selected by user", 
        GroupName = "Welvoria", 
        Order = 400, 
        AvailableInEditMode = true)]
    public class ShoppingBasketPage : WelvoriaPage
    {
    }
}
