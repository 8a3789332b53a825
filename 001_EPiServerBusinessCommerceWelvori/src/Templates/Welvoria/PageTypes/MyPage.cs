/*
 * Registers the standard users' personal page type, which adds nothing to the Welvoria base; its
 * GUID identifies stored pages and Order 1200 sorts it for editors.
 */
namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.PageTypes
{
    using EPiServer.DataAnnotations;
    using EPiServer.Framework.Localization;

    [ContentType(
        DisplayName = "My Page", 
        GUID = "62149b4f-0cf6-4199-9619-3a7d4b64c820", 
        Description = "Page contains information for standard users", 
        GroupName = "Welvoria", 
        Order = 1200, 
        AvailableInEditMode = true)]
    public class MyPage : WelvoriaPage
    {
    }
}
