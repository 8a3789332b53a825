/*
 * Defines the login page type: the shared Welvoria page base plus one rich-text invitation for new
 * customers, stored separately for each language.
 */
namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.PageTypes
{
    using System.ComponentModel.DataAnnotations;

    using EPiServer.Core;
    using EPiServer.DataAnnotations;
    using EPiServer.Framework.Localization;
    using EPiServer.Web;

    [ContentType(
        DisplayName = "Login Page",
        GUID = "86be1471-55ac-4394-8732-2b66158a0a22",
        Description = "Login Page",
        GroupName = "Welvoria", 
        Order = 500,
        AvailableInEditMode = true)]
    public class LoginPage : WelvoriaPage
    {
        #region Information

        /// <summary>
        /// CultureSpecific gives each language its own invitation text, and Searchable lets the
        /// text be indexed.
        /// </summary>
        [CultureSpecific]
        [Display(
            Name = "InviteNewCustomer",
            Description = "Invite new customer.",
            GroupName = "Information",
            Order = 1)]
        [Searchable]
        public virtual XhtmlString InviteNewCustomer { get; set; }

        #endregion
    }
}
