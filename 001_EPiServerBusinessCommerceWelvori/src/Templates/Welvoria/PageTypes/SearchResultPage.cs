/*
 * Registers the page type used to show search results, adding no properties to the Welvoria base;
 * its GUID identifies stored pages and Order 600 sorts it for editors.
 */
namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.PageTypes
{
    using EPiServer.DataAnnotations;
    using EPiServer.Framework.Localization;

    [ContentType(
        DisplayName = "Search Result Page", 
        GUID = "14229b8a-9a48-4e78-a736-e65cd9d8c6fb", 
        Description = "A page which is used to show search result", 
        GroupName = "Welvoria", 
        Order = 600, 
        AvailableInEditMode = true)]
    public class SearchResultPage : WelvoriaPage
    {
    }
}
