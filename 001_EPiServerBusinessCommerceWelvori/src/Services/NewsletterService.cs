/*
 * Carries out the newsletter signup endpoint for the "Newsletter" list with no user id. It creates
 * a new controller on each call, so the controller reads the session captcha current at that
 * moment.
 */
using System.ServiceModel.Activation;
using EPiServer.Business.Commerce.Welvoria.Controllers;
using EPiServer.Business.Commerce.Welvoria.Objects;

namespace EPiServer.Business.Commerce.Welvoria.Services
{
    /// <summary>
    /// Allows ASP.NET compatibility mode, which the controller needs to see HttpContext and the
    /// session captcha.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class NewsletterService : INewsletterService
    {
        public ResultMessage RegisterEmail (string email, string secureText)
        {
            var controller = new RegisterMailController();
            return controller.RegisterEmail(email, secureText, "Newsletter", string.Empty);
        }
    }
}
