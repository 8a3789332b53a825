/*
 * Registers a product comparison page type with no properties of its own; the GUID identifies
 * stored pages and Order 200 sorts it for editors.
 */
namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.PageTypes
{
    using EPiServer.DataAnnotations;
    using EPiServer.Framework.Localization;

    [ContentType(
        DisplayName = "Compare Product Page", 
        GUID = "F802BF55-828E-43E5-B3E6-07AA85036ADA", 
        Description = "Page to compare products", 
        GroupName = "Welvoria", 
        Order = 200)]
    public class ProductComparePage : WelvoriaPage
    {
    }
}
