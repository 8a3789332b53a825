/*
 * A profile control that keeps two checkboxes in step with the "Newsletter" and "ThirdPartyEmail"
 * lists for the current customer's address. OnInit records the current subscription state and sets
 * the boxes, but only when a user is logged in. UpdateMailList compares each box with that
 * recorded state and registers or unsubscribes only where they differ. To register, it writes its
 * own code to the session captcha and then builds a new controller, which reads that code in its
 * constructor.
 */
using System;
using System.Web.UI.HtmlControls;
using EPiServer.Business.Commerce.Welvoria.Controllers;
using Mediachase.Commerce.Security;
using Mediachase.Commerce.Customers;

namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.MyProfile.MySettings
{
    public partial class ProfileDetails : MyProfileControlBase
    {
        /// <summary>
        /// Built with the control, before RegisterMail sets any code, so it is used only for
        /// lookups and unsubscribing.
        /// </summary>
        private readonly RegisterMailController _registerMailController = new RegisterMailController();

        private bool _isRegisteredNewsletter;
        private bool _isRegisteredThirdPartyEmail;

        protected HtmlInputCheckBox ReceiveNewsletterOption;
        protected HtmlInputCheckBox ReceiveOffersOption;

        protected override void OnInit (EventArgs e)
        {
            // Without a user it returns before base.OnInit and leaves the boxes unset.
            if (SecurityContext.Current.CurrentUser == null) return;

            DefaultSettings();

            base.OnInit(e);
        }

        private void DefaultSettings ()
        {
            var isRegisteredNewsletter = _registerMailController.IsSubscribed(CurrentCustomerContact.Email, "Newsletter");
            ReceiveNewsletterOption.Checked = isRegisteredNewsletter;
            _isRegisteredNewsletter = isRegisteredNewsletter;

            var isRegisteredThirdPartyEmail = _registerMailController.IsSubscribed(CurrentCustomerContact.Email, "ThirdPartyEmail");
            ReceiveOffersOption.Checked = isRegisteredThirdPartyEmail;
            _isRegisteredThirdPartyEmail = isRegisteredThirdPartyEmail;
        }

        public void UpdateMailList ()
        {
            // Each box gives four cases; only the two changes act. Checking a box that was
            // unchecked registers, clearing one that was checked unsubscribes, and unchanged boxes
            // do nothing.
            if (ReceiveNewsletterOption.Checked && !_isRegisteredNewsletter)
            {
                RegisterMail("Newsletter");
            }

            if (!ReceiveNewsletterOption.Checked && _isRegisteredNewsletter)
            {
                _registerMailController.UnsubscribeMail(CurrentCustomerContact.Email, "Newsletter");
            }

            if (ReceiveOffersOption.Checked && !_isRegisteredThirdPartyEmail)
            {
                RegisterMail("ThirdPartyEmail");
            }

            if (!ReceiveOffersOption.Checked && _isRegisteredThirdPartyEmail)
            {
                _registerMailController.UnsubscribeMail(CurrentCustomerContact.Email, "ThirdPartyEmail");
            }
        }

        private void RegisterMail (string mailList)
        {
            // A code from 1000 to 9998, because Next's upper bound is exclusive. It is checked
            // against itself through the session.
            var secureText = new Random().Next(1000, 9999).ToString();
            Session["captcha"] = secureText;
            // Has to be created after the session is written, because the constructor reads the
            // captcha. The field instance holds the value from before.
            var registerMailController = new RegisterMailController();
            // The user id is the MD5-derived Guid of the logged-in user's email, so it stays the
            // same across calls. The result is discarded.
            registerMailController.RegisterEmail(CurrentCustomerContact.Email, secureText, mailList, RegisterMailController.StringToGuid(SecurityContext.Current.CurrentUser.Email).ToString());
        }
    }
}
