using System;
using System.ServiceModel.Activation;
using EPiServer.Business.Commerce.Welvoria.Helpers;
using EPiServer.Business.Commerce.Welvoria.Objects;
using Mediachase.Commerce.Customers;

namespace EPiServer.Business.Commerce.Welvoria.Services
{
    /// <summary>
    /// Removes a contact from the user's organization.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class ProfileService : ServiceBase, IProfileService
    {
        /// <summary>
        /// The company's administrator may remove a colleague of the same organization, but not themself.
        /// </summary>
        public ResultMessage DeleteContactFromOrganization(Guid contactPrimaryKeyId)
        {
            var result = new ResultMessage { IsSuccess = false };
            var tokenKey = ExecuteWithAntiForgery(delegate()
            {
                var currentContact = CustomerContext.Current.CurrentContact;
                if (!ProfileHelper.IsCompanyAdmin || currentContact.PrimaryKeyId == contactPrimaryKeyId)
                {
                    return;
                }

                var contact = CustomerContext.Current.GetContactById(contactPrimaryKeyId);
                if (contact == null || contact.OwnerId != currentContact.OwnerId)
                {
                    return;
                }

                contact.OwnerId = null;
                contact.SaveChanges();
                result.IsSuccess = true;
            });
            result.TokenKey = tokenKey;
            return result;
        }
    }
}
