/*
 * Lets the signed-in customer edit their title, name, email, mail preferences and, optionally,
 * their password. OnInit binds the title list, wires the server validators and fills the fields
 * from the customer contact. ASP.NET loads posted values after Init, so on a postback the user's
 * input replaces these defaults. UpdateAccountDetails saves membership data first and the contact
 * second, and only when the anti-forgery token and all validators pass. Every password validator
 * passes when the change-password box is unchecked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.Security;
using Mediachase.Commerce;
using Mediachase.Commerce.Customers;
using Mediachase.Commerce.Security;
using EPiServer.Business.Commerce.Welvoria.Helpers;
using Mediachase.Commerce.Website.Helpers;
using EPiServer.PlugIn;

namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.MyProfile.MySettings
{
	public class AccountDetails : MyProfileControlBase
	{
		/// <summary>
		/// Upper bound for the trimmed new password length; the lower bound comes from the
		/// membership provider's MinRequiredPasswordLength.
		/// </summary>
		protected const int PasswordMaxLength = 64;
		protected DropDownList TitleDropDownList;
		protected CustomValidator TitleCustomValidator;
		protected TextBox FirstNameText;
		protected RequiredFieldValidator RequiredFirstName;
		protected RegularExpressionValidator FirstNameHtmlAndScriptAreNotAllowed;
		protected TextBox LastNameText;
		protected RequiredFieldValidator RequiredLastName;
		protected RegularExpressionValidator LastNameHtmlAndScriptAreNotAllowed;
		protected TextBox EmailText;
		protected RequiredFieldValidator RequiredEmail;
		protected CustomValidator EmailCustomValidator;
		protected HtmlInputCheckBox ChangePasswordOption;
		protected TextBox CurrentPasswordText;
		protected CustomValidator CurrentPasswordCustomValidator;
		protected TextBox PasswordText;
		protected CustomValidator PasswordCustomValidator;
		protected TextBox ConfirmPasswordText;
		protected CustomValidator ConfirmPasswordCustomValidator;
		protected HtmlInputCheckBox ReceiveNewsletterOption;
		protected HtmlInputCheckBox ReceiveOffersOption;

		/// <summary>
		/// Built fresh on each access from the two translated titles. The same list feeds the
		/// dropdown and is the only set of values the title validator accepts.
		/// </summary>
		private List<string> TitleCollection
		{
			get { return new List<string> 
						{
							Translate("/Welvoria/MyProfile/MySettings/Mr"),
							Translate("/Welvoria/MyProfile/MySettings/Ms")
						}; }
		}

		public void UpdateAccountDetails()
		{
            // Saves only when the token that the form carries in its view state is valid (a post
            // from another site carries the cookie but not the form's token); a new token is issued
            // after each successful save, so a replayed form fails.
            if (AntiForgeryHelper.Instance.IsValid((string)ViewState["AntiForgery"]))
            {
                // Membership is updated before the contact. A failed password change marks
                // PasswordCustomValidator invalid, which makes Page.IsValid false, so the contact
                // update that follows is skipped as well.
                UpdateMembershipInformation();
                UpdateCustomerContactInformation();

                CookieHelper.Set("AntiForgery", AntiForgeryHelper.Instance.GenerateTokenKey());
        	}
		}

		protected override void OnInit(EventArgs e)
		{
			DefaultSettings();
			BindData();

			// The token cookie is issued only on the first request. Postbacks keep the cookie
			// already issued, or the one issued after a save.
			if (!IsPostBack)
			{
				CookieHelper.Set("AntiForgery", AntiForgeryHelper.Instance.GenerateTokenKey());
			}

			base.OnInit(e);
		}

		protected override void OnPreRender(EventArgs e)
		{
			// The form carries the cookie's current token in its view state, for the save to check.
			ViewState["AntiForgery"] = CookieHelper.Get("AntiForgery");

			base.OnPreRender(e);
		}

		private void DefaultSettings()
		{
			TitleDropDownList.DataSource = TitleCollection;
			TitleDropDownList.DataBind();

			// Handlers are attached in OnInit, before validation runs on a postback.
			TitleCustomValidator.ServerValidate += TitleCustomValidator_ServerValidate;
			EmailCustomValidator.ServerValidate += EmailCustomValidator_ServerValidate;
			CurrentPasswordCustomValidator.ServerValidate += CurrentPasswordCustomValidator_ServerValidate;
			PasswordCustomValidator.ServerValidate += PasswordCustomValidator_ServerValidate;
			ConfirmPasswordCustomValidator.ServerValidate += ConfirmPasswordCustomValidator_ServerValidate;
		}

		private void TitleCustomValidator_ServerValidate(object source, ServerValidateEventArgs args)
		{
			var title = TitleDropDownList.SelectedValue;
			// Rejects an empty selection or any value outside the translated titles, such as a
			// value altered in the post.
			if (string.IsNullOrEmpty(title) || !TitleCollection.Contains(title))
			{
				args.IsValid = false;
				TitleCustomValidator.ErrorMessage = Translate("/Welvoria/MyProfile/MySettings/InvalidTitle");
			}
		}

		private void EmailCustomValidator_ServerValidate(object source, ServerValidateEventArgs args)
		{
			var email = EmailText.Text;
			// Addresses longer than 255 characters fail before the regex is tried.
			if (email.Length > 255 || !StoreConstants.EmailValidationRegex.IsMatch(email))
			{
				args.IsValid = false;
				EmailCustomValidator.ErrorMessage = Translate("/Welvoria/register/invalidemailformat");
				return;
			}

			var emailUserName = Membership.GetUserNameByEmail(email);
			// Fails when another account already owns the address; the user's own name, compared
			// without case, passes.
			if (!String.IsNullOrEmpty(emailUserName) && !CurrentMembershipUser.UserName.Equals(emailUserName, StringComparison.OrdinalIgnoreCase))
			{
				args.IsValid = false;
				EmailCustomValidator.ErrorMessage = Translate("/Welvoria/validation/duplicateemail");
				return;
			}
		}

		private void CurrentPasswordCustomValidator_ServerValidate(object source, ServerValidateEventArgs args)
		{
			if (!ChangePasswordOption.Checked)
			{
				args.IsValid = true;
				return;
			}

			var password = CurrentPasswordText.Text;
			if (string.IsNullOrEmpty(password))
			{
				args.IsValid = false;
				CurrentPasswordCustomValidator.ErrorMessage = Translate("/Welvoria/validation/required");
				return;
			}

			// Checks the typed current password against the membership provider for the signed-in
			// user.
			if (!Membership.ValidateUser(CurrentMembershipUser.UserName, CurrentPasswordText.Text))
			{
				args.IsValid = false;
				CurrentPasswordCustomValidator.ErrorMessage = Translate("/Welvoria/MyProfile/MySettings/InvalidCurrentPassword");
			}
		}

		private void PasswordCustomValidator_ServerValidate(object source, ServerValidateEventArgs args)
		{
			if (!ChangePasswordOption.Checked)
			{
				args.IsValid = true;
				return;
			}

			var newPassword = PasswordText.Text;
			if (string.IsNullOrEmpty(newPassword.Trim()))
			{
				args.IsValid = false;
				PasswordCustomValidator.ErrorMessage = Translate("/Welvoria/validation/required");
				return;
			}

			// Length is measured after trimming. If the provider minimum is 7, "  abcdef  " counts
			// as 6 characters and fails.
			if (newPassword.Trim().Length < Membership.MinRequiredPasswordLength
				|| newPassword.Trim().Length > PasswordMaxLength)
			{
				args.IsValid = false;
				PasswordCustomValidator.ErrorMessage = string.Format(Translate("/Welvoria/register/invalidpasswordformat"), Membership.MinRequiredPasswordLength, PasswordMaxLength);
				return;
			}
		}

		private void ConfirmPasswordCustomValidator_ServerValidate(object source, ServerValidateEventArgs args)
		{
			if (!ChangePasswordOption.Checked)
			{
				args.IsValid = true;
				return;
			}

			var confirmPassword = ConfirmPasswordText.Text;
			if (string.IsNullOrEmpty(confirmPassword))
			{
				args.IsValid = false;
				ConfirmPasswordCustomValidator.ErrorMessage = Translate("/Welvoria/validation/required");
				return;
			}

			// A mismatch is reported only while the new-password validator is still valid, so a
			// bad new password does not also raise a mismatch. The comparison is exact and
			// case-sensitive.
			if (PasswordCustomValidator.IsValid && !confirmPassword.Equals(PasswordText.Text, StringComparison.CurrentCulture))
			{
				args.IsValid = false;
				ConfirmPasswordCustomValidator.ErrorMessage = Translate("/Welvoria/validation/equalto");
				return;
			}
		}
		private void BindData()
		{
			// Without a contact, the fields stay empty.
			if (CurrentCustomerContact == null)
				return;
			var title = CurrentCustomerContact["Title"];
			if (title == null)
			{
				// A contact without a title shows the first title in the list.
				TitleDropDownList.SelectedIndex = 0;
			}
			else
			{
				TitleDropDownList.SelectedValue = title.ToString();
			}
			ReceiveNewsletterOption.Checked = BoolContactField("Newsletter");
			ReceiveOffersOption.Checked = BoolContactField("ThirdPartyEmail");
			FirstNameText.Text = CurrentCustomerContact.FirstName;
			LastNameText.Text = CurrentCustomerContact.LastName;
			EmailText.Text = CurrentCustomerContact.Email;
		}

		private bool BoolContactField(string fieldName)
		{
			// A null field reads as false; any other value is cast to bool.
			var val = CurrentCustomerContact[fieldName];
			if (val == null)
			{
				return false;
			}
				return (bool)val;
		}

		private void UpdateCustomerContactInformation()
		{
			if (CurrentCustomerContact == null || Page.IsValid == false)
				return;

			// Title and both preferences are stored as contact fields by name, the same names
			// BindData reads back.
			CurrentCustomerContact["Title"] = TitleDropDownList.SelectedValue;
			CurrentCustomerContact["Newsletter"] = ReceiveNewsletterOption.Checked;
			CurrentCustomerContact["ThirdPartyEmail"] = ReceiveOffersOption.Checked;

			CurrentCustomerContact.FirstName = FirstNameText.Text;
			CurrentCustomerContact.LastName = LastNameText.Text;
			// FullName is rebuilt from the translated format, with the first name as {0} and the
			// last name as {1}.
			CurrentCustomerContact.FullName = string.Format(
				Translate("/Welvoria/MyProfile/MySettings/FullNameFormat"),
				FirstNameText.Text, LastNameText.Text);
			CurrentCustomerContact.Email = EmailText.Text;
			CurrentCustomerContact.SaveChanges();
		}

		private void UpdateMembershipInformation()
		{
			var user = SecurityContext.Current.CurrentUser;
			if (user == null || Page.IsValid == false)
				return;

			// The new email is set on the user object but reaches the store only through
			// UpdateUser at the end.
			user.Email = EmailText.Text;

			// A new password equal to the current one skips ChangePassword, so only the email is
			// saved.
			if (ChangePasswordOption.Checked
				&& !CurrentPasswordText.Text.Equals(PasswordText.Text, StringComparison.CurrentCulture))
			{
			    // A refused change marks the password validator invalid with the length message
			    // and returns before UpdateUser, so the email change is not saved either.
			    if (!user.ChangePassword(CurrentPasswordText.Text, PasswordText.Text))
			    {
			        PasswordCustomValidator.IsValid = false;
			        PasswordCustomValidator.ErrorMessage = string.Format(Translate("/Welvoria/register/invalidpasswordformat"), Membership.MinRequiredPasswordLength, PasswordMaxLength);
			        return;
			    }
			}

			Membership.UpdateUser(user);
		}
	}
}
