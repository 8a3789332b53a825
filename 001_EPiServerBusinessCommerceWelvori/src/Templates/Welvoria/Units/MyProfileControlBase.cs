/*
 * Extends ControlBase with access to the signed-in user. The membership user is captured once for
 * each control instance. The customer contact is fetched lazily and then cached, and a setter lets
 * callers replace it.
 */
namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units
{
    using System.Web;
    using System.Web.Security;

    using EPiServer.Business.Commerce.Welvoria.Helpers;
    using EPiServer.Core;
    using EPiServer.ServiceLocation;
    using EPiServer.Web;

    using Mediachase.Commerce.Customers;
    using Mediachase.Commerce.Security;

    public class MyProfileControlBase : ControlBase
    {
        /// <summary>
        /// The field initializer runs when the control is constructed, so the user is read from the
        /// security context at that moment and is not refreshed later.
        /// </summary>
        private System.Web.Security.MembershipUser _currentUser = SecurityContext.Current.CurrentUser;
        private CustomerContact _customerContact;
        
        protected MembershipUser CurrentMembershipUser
        {
            get
            {
                return this._currentUser;
            }
        }

        public CustomerContact CurrentCustomerContact
        {
            get
            {
                // A null contact is not cached, so every get asks CustomerContext again until a
                // contact is found or one is assigned through the setter.
                if (this._customerContact == null)
                {
                    this._customerContact = CustomerContext.Current.CurrentContact;
                }

                return this._customerContact;
            }

            set
            {
                this._customerContact = value;
            }
        }
    }
}
