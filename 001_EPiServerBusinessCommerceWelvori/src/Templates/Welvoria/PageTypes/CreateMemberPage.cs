using EPiServer.DataAnnotations;

namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.PageTypes
{
    /// <summary>
    /// Create member page
    /// </summary>
    [ContentType(GUID = "20924c26-6c8a-4f2f-9463-1b2fe79b6e74", DisplayName = "Create Member", Description = "A Page which is used to create a new company member.", GroupName = "Welvoria", AvailableInEditMode = true, Order = 2000)]
    public class CreateMemberPage : WelvoriaPage
    {
    }
}
