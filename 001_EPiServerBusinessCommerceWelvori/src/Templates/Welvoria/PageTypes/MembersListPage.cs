/*
 * Registers a members-list page type that adds no properties to the Welvoria base; the GUID
 * identifies stored pages and Order 2200 sorts it for editors.
 */
namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.PageTypes
{
    using EPiServer.DataAnnotations;
    using EPiServer.Framework.Localization;

    [ContentType(
        DisplayName = "Members List", 
        GUID = "83f2f60b-213c-43b0-b404-fb889cad1569", 
        Description = "Page displays the list of members.", 
        GroupName = "Welvoria", 
        Order = 2200, 
        AvailableInEditMode = true)]
    public class MembersListPage : WelvoriaPage
    {
    }
}
