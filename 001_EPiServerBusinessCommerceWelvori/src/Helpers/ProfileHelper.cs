using Mediachase.Commerce.Security;
using Mediachase.Commerce.Customers;

namespace EPiServer.Business.Commerce.Welvoria.Helpers
{
    /// <summary>
    /// Contains methods for determining information about the current user of Commerce.
    /// </summary>
    public sealed class ProfileHelper
    {
        /// <summary>
        /// Prevents a default instance of the <see cref="ProfileHelper"/> class from being created.
        /// </summary>
        private ProfileHelper()
        { }
        /// <summary>
        /// Gets a value indicating whether the current user is the contact person of a company and 
        /// therefore has permission to manage the company contacts.
        /// </summary>
        /// <value><c>true</c> if is company admin; otherwise, <c>false</c>.</value>
        public static bool IsCompanyAdmin
        {
            // A user is a company admin only when signed in and when the organization's primary
            // contact is this same contact.
            get
            {
                if (CustomerContext.Current == null)
                    return false;
                
                CustomerContact contactCurrent = CustomerContext.Current.CurrentContact;
                if (SecurityContext.Current.CurrentUser != null && contactCurrent != null && contactCurrent.ContactOrganization != null)
                {
                    return contactCurrent.ContactOrganization.PrimaryContactId == contactCurrent.PrimaryKeyId;
                }
                return false;
            }
        }
        /// <summary>
        /// Determines whether the current user is associated with a company.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [is company account]; otherwise, <c>false</c>.
        /// </value>
        public static bool IsCompanyAccount
        {
            // True when the current contact belongs to any organization. Unlike IsCompanyAdmin,
            // this does not check for a signed-in user.
            get
            {
                if (CustomerContext.Current == null)
                    return false;
                
                CustomerContact contactCurrent = CustomerContext.Current.CurrentContact;

                return contactCurrent != null && contactCurrent.ContactOrganization != null;
            }
        }
    }
}
