using EPiServer.DataAbstraction;
using EPiServer.DataAnnotations;

namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.PageTypes
{
    /// <summary>
    /// The order detail page for company
    /// </summary>
    [ContentType(GUID = "8c50eff7-efe3-4e01-8366-001e6c46b121", DisplayName = "Company Order Detail", Description = "Detail information of a company's order", GroupName = "Welvoria", AvailableInEditMode = true, Order = 1800)]
    public class CompanyOrderDetailPage : WelvoriaPage
    {
    }
}
