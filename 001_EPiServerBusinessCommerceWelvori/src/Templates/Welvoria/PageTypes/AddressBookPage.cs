using EPiServer.DataAnnotations;
using EPiServer.DataAbstraction;

namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.PageTypes
{
    /// <summary>
    /// Address book page type
    /// </summary>
    [ContentType(GUID = "c779f240-1cab-4de2-8893-b11d18e073f2", DisplayName = "Address Book Page", Description = "Page displays address book.", GroupName = "Welvoria", AvailableInEditMode = true, Order = 800)]
    public class AddressBookPage : WelvoriaPage
    {
    }
}
