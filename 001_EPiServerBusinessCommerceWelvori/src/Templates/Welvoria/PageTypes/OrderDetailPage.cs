/*
 * Registers a page type for showing one order's details, adding no properties to the Welvoria
 * base; its GUID identifies stored pages and Order 1600 sorts it among the types offered to
 * editors.
 */
namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.PageTypes
{
    using EPiServer.DataAnnotations;
    using EPiServer.Framework.Localization;

    [ContentType(
        DisplayName = "Order Detail Page", 
        GUID = "38848495-59bb-4c11-b521-b8f089f3003b", 
        Description = "This page is showing detail information of an order", 
        GroupName = "Welvoria", 
        Order = 1600, 
        AvailableInEditMode = true)]
    public class OrderDetailPage : WelvoriaPage
    {
    }
}
