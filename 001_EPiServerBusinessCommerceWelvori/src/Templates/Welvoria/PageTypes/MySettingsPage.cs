/*
 * Registers a page type for users' profile settings with no properties beyond the Welvoria base;
 * its GUID identifies stored pages and Order 1400 places it in the editors' list.
 */
namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.PageTypes
{
    using EPiServer.DataAnnotations;
    using EPiServer.Framework.Localization;

    [ContentType(
        DisplayName = "My Settings Page", 
        GUID = "95120379-2e10-41ff-961f-c9ce3c1564fe", 
        Description = "A page which displays user's profile settings.", 
        GroupName = "Welvoria", 
        Order = 1400, 
        AvailableInEditMode = true)]
    public class MySettingsPage : WelvoriaPage
    {
    }
}
