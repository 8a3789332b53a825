/*
 * Gives its markup the signed-in customer's contact, loaded once per control instance, and the
 * settings page link read from the start page property MySettingsPageLink.
 */
using EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Pages;
using Mediachase.Commerce.Customers;

namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.MyProfile.MyPage
{
    public class AccountInfo : ControlBase
    {
        private CustomerContact _contact;
        
        protected CustomerContact Contact
        {
            get
            {
                // A null contact is fetched again on each access.
                if (_contact == null)
                {
                    _contact = CustomerContext.Current.CurrentContact;
                }

                return _contact;
            }
        }

        protected string EditSettingPageLink
        {
            get
            {
                return GetPageLinkValueFromStartPage("MySettingsPageLink");
                
            }
        }
    }
}
