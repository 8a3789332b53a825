using System;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Web;
using EPiServer.Business.Commerce.Welvoria.Objects;

namespace EPiServer.Business.Commerce.Welvoria.Services
{
    /// <summary>
    /// Service which removes a contact from the users organization.
    /// </summary>
    [ServiceContract]
    public interface IProfileService
    {
        /// <summary>
        /// Deletes a contact from organization. <see cref="DeleteContactFromOrganization"/>
        /// </summary>
        /// <param name="contactPrimaryKeyId">The contact primary key id.</param>
        /// <returns>
        /// A <see cref="ResultMessage"/> object.
        /// </returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest, Method = "POST", ResponseFormat = WebMessageFormat.Json)]
        ResultMessage DeleteContactFromOrganization(Guid contactPrimaryKeyId);
    }
}
