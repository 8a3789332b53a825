using EPiServer.DataAbstraction;
using EPiServer.DataAnnotations;

namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.PageTypes
{
    /// <summary>
    /// Checkout page for company
    /// </summary>
    [ContentType(GUID = "f8990667-726c-49ce-a722-3eadb19ac996", DisplayName = "Company Checkout Page", Description = "Check out page for company user", GroupName = "Welvoria", AvailableInEditMode = true, Order = 700)]
    public class CompanyCheckoutPage : WelvoriaPage
    {
    }
}
