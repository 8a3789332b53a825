using EPiServer.DataAbstraction;
using EPiServer.DataAnnotations;

namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.PageTypes
{
    /// <summary>
    /// Edit member page
    /// </summary>
    [ContentType(GUID = "b5f890d3-3f4f-497b-be75-4f3f3cf5e535", DisplayName = "Edit Member", Description = "A page which is used to edit an existing company member.", GroupName = "Welvoria", AvailableInEditMode = true, Order = 1900)]
    public class EditMemberPage : WelvoriaPage
    {
    }
}
