using EPiServer.DataAnnotations;

namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.PageTypes
{
    /// <summary>
    /// Company page.
    /// </summary>
    [ContentType(GUID = "402e0bfc-6ba1-41bf-ab76-dc6aa5dbb730", DisplayName = "Company Page", Description = "Page displays company profile overview.", GroupName = "Welvoria", AvailableInEditMode = true, Order = 2400)]
    public class CompanyPage : WelvoriaPage
    {
    }
}
