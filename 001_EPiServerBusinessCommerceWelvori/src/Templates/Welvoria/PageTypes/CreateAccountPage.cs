using System.ComponentModel.DataAnnotations;

using EPiServer.DataAbstraction;
using EPiServer.DataAnnotations;
using EPiServer.Core;
namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.PageTypes
{
    /// <summary>
    /// Represents create account page
    /// </summary>
    [ContentType(GUID = "F332A287-07DE-49AD-9450-956A6E8CF7F8", DisplayName = "Create Account Page", GroupName = "Welvoria", Order = 100, Description = "Used to create a new user account")]
    public class CreateAccountPage : WelvoriaPage
    {
        /// <summary>
        /// link to terms and conditions page
        /// </summary>
        [Display(Name = "Terms And Conditions Page Link",
            Description = "Terms And Conditions Page Link",
            GroupName = "Site Configuration",
            Order = 10)]
        [SearchableAttribute(false)]
        public virtual PageReference TermsAndConditionsPageLink { get; set; }
    }
}
