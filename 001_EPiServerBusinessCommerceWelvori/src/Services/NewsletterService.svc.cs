/*
 * Declares the service contract for newsletter signup as one POST operation that returns its
 * result as JSON.
 */
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.Web;
using EPiServer.Business.Commerce.Welvoria.Controllers;
using EPiServer.Business.Commerce.Welvoria.Objects;
using EPiServer.Mail.Sources;

namespace EPiServer.Business.Commerce.Welvoria.Services
{
    [ServiceContract]
    public interface INewsletterService
    {
        /// <summary>
        /// WrappedRequest means that email and secureText arrive as named members of one request
        /// body object.
        /// </summary>
        [OperationContract]
        [System.ServiceModel.Web.WebInvoke(Method = "POST",
            BodyStyle = System.ServiceModel.Web.WebMessageBodyStyle.WrappedRequest,
            ResponseFormat = System.ServiceModel.Web.WebMessageFormat.Json)]
        ResultMessage RegisterEmail (string email, string secureText);
    }
}
