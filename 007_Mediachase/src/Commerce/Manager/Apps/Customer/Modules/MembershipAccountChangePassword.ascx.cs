using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using EPiServer.Security;

using Mediachase.BusinessFoundation;
using Mediachase.BusinessFoundation.Data;
using Mediachase.Commerce.Customers;
using Mediachase.Commerce.Security;

using Resources;

namespace Mediachase.Commerce.Manager.Apps.Customer.Modules
{
	/// <summary>
	/// Popup that sets a new password for the login given by the UserName or ContactId query value.
	/// It shows one of two forms: a forced form that needs no current password, or the standard
	/// ChangePassword control.
	/// </summary>
	public class MembershipAccountChangePassword : System.Web.UI.UserControl
	{
		protected Label lblErrorInfo;
		protected HtmlTableRow TrChangePasswordForced;
		protected Label label1;
		protected Label LabelPassword;
		protected TextBox TbUserName;
		protected Label Label2;
		protected TextBox TbNewPassword;
		protected Label PasswordChangeDescription;
		protected CustomValidator PasswordCustomValidator;
		protected IMButton btnSave;
		protected IMButton btnCancel;
		protected HtmlTableRow TrChangePassword;
		protected ChangePassword aspChangePassword;

		#region Properties
		/// <summary>
		/// Gets the contact id.
		/// </summary>
		/// <value>The contact id.</value>
		protected PrimaryKeyId ContactId
		{
			get
			{
				var retVal = PrimaryKeyId.Empty;

				if (Request.QueryString["ContactId"] != null)
				{
					retVal = PrimaryKeyId.Parse(Request.QueryString["ContactId"]);
				}

				// Falls back to the contact linked to the UserName query value. Stays Empty when
				// neither query value leads to a contact.
				if (retVal == PrimaryKeyId.Empty)
				{
					// Try to get contact id by userName
					MembershipUser user = Membership.GetUser(UserName);
					if (user != null)
					{
						var contact = CustomerContext.Current.GetContactForUser(user);
						if (contact != null)
						{
							retVal = contact.PrimaryKeyId.Value;
						}
					}
				}

				return retVal;
			}
		}

		protected string UserName
		{
			get
			{
				return Request.QueryString["UserName"];
			}
		}

		/// <summary>
		/// Gets the current membership user.
		/// </summary>
		/// <value>The current membership user.</value>
		protected MembershipUser CurrentMembershipUser
		{
			get
			{
				MembershipUser retVal = null;

				// UserName takes precedence over ContactId. The result is null when neither
				// resolves, and it is looked up again on every access.
				if (!String.IsNullOrEmpty(UserName))
				{
					retVal = Membership.GetUser(UserName);
				}
				else if (ContactId != PrimaryKeyId.Empty)
				{
					retVal = CustomerContext.Current.GetUserForContactId(ContactId);
				}

				return retVal;
			}
		}

		/// <summary>
		/// Gets or sets the saved cookie.
		/// </summary>
		/// <value>The saved cookie.</value>
		HttpCookie SavedCookie
		{
			get;
			set;
		}

		protected string CommandName
		{
			get
			{
				string ret = String.Empty;
				if (Request.QueryString["commandName"] != null)
					ret = Request.QueryString["commandName"];

				return ret;
			}
		}

		protected bool AllowChangePasswordWithoutCurrentOne
		{
			get
			{
				// If password reset or password retrival is enabled, then allow password change without knowing old password
				// ~ Good for Admin in case user forget password and need to be reset
				return (Membership.EnablePasswordRetrieval || Membership.EnablePasswordReset) && CurrentMembershipUser.UserName != PrincipalInfo.CurrentPrincipal.Identity.Name;
			}
		}
		#endregion

		protected void Page_Load(object sender, EventArgs e)
		{
			lblErrorInfo.Text = String.Empty;

			if (!IsPostBack)
			{
				// The form is chosen only on the first request. Postbacks reuse the row visibility
				// to decide validators.
				if (!AllowChangePasswordWithoutCurrentOne)
				{
					TrChangePassword.Visible = true;
					TrChangePasswordForced.Visible = false;

					// Ties the control to the shown account. The username box is locked so the
					// control cannot be pointed at another login.
					aspChangePassword.UserName = CurrentMembershipUser.UserName;
					TextBox tbUserName = aspChangePassword.ChangePasswordTemplateContainer.FindControl("UserName") as TextBox;
					tbUserName.Text = CurrentMembershipUser.UserName;
					// Do not allow username change
					tbUserName.Enabled = false;
				}
				else
				{
					TrChangePassword.Visible = false;
					TrChangePasswordForced.Visible = true;

					TbUserName.Text = CurrentMembershipUser.UserName;
					TbUserName.Enabled = false;
					PasswordChangeDescription.Text = String.Format(ProfileStrings.Password_Change_Description, Membership.MinRequiredPasswordLength);
				}
			}

			EnableValidators(TrChangePasswordForced.Visible);
			BindButtons();
		}

		private void EnableValidators(bool enable)
		{
			this.PasswordCustomValidator.Enabled = true;
		}

		/// <summary>
		/// Binds the buttons.
		/// </summary>
		private void BindButtons()
		{
			btnSave.Text = (String)GetGlobalResourceObject("Common", "btnOK");
			btnSave.CustomImage = this.Page.ResolveUrl("~/Apps/MetaDataBase/images/ok-button.gif");

			btnCancel.Text = (String)GetGlobalResourceObject("Common", "btnCancel");
			btnCancel.CustomImage = this.Page.ResolveUrl("~/Apps/MetaDataBase/images/cancel-button.gif");
			btnCancel.Attributes.Add("onclick", CommandHandler.GetCloseOpenedFrameScript(this.Page, String.Empty, false, true));

			// Bind Security Buttons.
			Button realChangePasswordButton = aspChangePassword.ChangePasswordTemplateContainer.FindControl("btnRealChangePassword") as Button;
			// The real submit button is hidden. The styled button posts back through it and
			// returns false, so only that one postback happens.
			realChangePasswordButton.Style.Add(HtmlTextWriterStyle.Display, "none");

			IMButton m_change = aspChangePassword.ChangePasswordTemplateContainer.FindControl("ChangePasswordPushButton") as IMButton;
			m_change.Text = (String)GetGlobalResourceObject("Common", "btnOK");
			m_change.CustomImage = this.Page.ResolveUrl("~/Apps/MetaDataBase/images/ok-button.gif");
			m_change.Attributes.Add("onclick", String.Format("{0};return false;", this.Page.ClientScript.GetPostBackEventReference(realChangePasswordButton, String.Empty)));

			IMButton m_cancel = aspChangePassword.ChangePasswordTemplateContainer.FindControl("CancelPushButton") as IMButton;
			m_cancel.Text = (String)GetGlobalResourceObject("Common", "btnCancel");
			m_cancel.CustomImage = this.Page.ResolveUrl("~/Apps/MetaDataBase/images/cancel-button.gif");
			m_cancel.Attributes.Add("onclick", CommandHandler.GetCloseOpenedFrameScript(this.Page, String.Empty, false, true));

			// Add event handlers to the ChangePassword control
			aspChangePassword.ChangingPassword += new LoginCancelEventHandler(aspChangePassword_ChangingPassword);
			aspChangePassword.ChangedPassword += new EventHandler(aspChangePassword_ChangedPassword);
		}

		private void aspChangePassword_ChangingPassword(object sender, LoginCancelEventArgs e)
		{
			// The .ChangePassword() method of the MembershipUser clears any
			// authentication cookies that may exist, so here we save the current 
			// cookie so that later we can restore the sign-in.
			SavedCookie = HttpContext.Current.Request.Cookies[FormsAuthentication.FormsCookieName];
		}

		private void aspChangePassword_ChangedPassword(object sender, EventArgs e)
		{
			// Restore the cookie that may have been cleared when the
			// user's password was changed. If not, then after changing a 
			// password, the site will require the user to manually sign-in.
			HttpContext.Current.Response.Cookies.Set(SavedCookie);

			ClosePopup();
		}

		public void UserPassword_ServerValidate(object source, ServerValidateEventArgs args)
		{
			args.IsValid = false;
			string password = TbNewPassword.Text.Trim();
			// Which text is checked depends on which form is shown. In the standard form it comes
			// from the control's NewPassword box.
			if (!AllowChangePasswordWithoutCurrentOne)
				password = (aspChangePassword.ChangePasswordTemplateContainer.FindControl("NewPassword") as TextBox).Text.Trim();
			if (SecurityContext.ValidateMembershipUserPassword(password) != UserPasswordValidationResult.PasswordOk)
			{
				// The message mentions a non-alphanumeric count only when the policy requires at
				// least one such character.
				if (Membership.MinRequiredNonAlphanumericCharacters > 0)
					PasswordCustomValidator.ErrorMessage = String.Format(SharedStrings.Pasword_NonAlphabetChars_Num_ValidationError, Membership.MinRequiredPasswordLength, Membership.MinRequiredNonAlphanumericCharacters);
				else
					PasswordCustomValidator.ErrorMessage = String.Format(SharedStrings.Password_Min_Length_ValidationError, Membership.MinRequiredPasswordLength);
				return;
			}
			args.IsValid = true;
		}

		protected void btnSave_ServerClick(object sender, EventArgs e)
		{
			Page.Validate();

			if (!Page.IsValid)
				return;

			MembershipUser currentUser = CurrentMembershipUser;
			if (currentUser != null)
			{
				string newPassword = TbNewPassword.Text.Trim();
				// A blank password changes nothing but still closes the popup.
				if (!String.IsNullOrEmpty(newPassword))
				{
					try
					{
						if (Membership.EnablePasswordReset)
						{
							// ResetPassword returns a generated password, which then serves as the
							// old one. Without reset, the stored password must be retrievable.
							currentUser.ChangePassword(currentUser.ResetPassword(), newPassword);
						}
						else
						{
							currentUser.ChangePassword(currentUser.GetPassword(), newPassword);
						}
					}
					catch (ArgumentException ex)
					{
						// Provider rejections are shown and the popup stays open. Other exceptions
						// are not caught here.
						this.lblErrorInfo.Visible = true;
						this.lblErrorInfo.Text = ex.Message;
						return;
					}
				}
			}

			ClosePopup();
		}

		#region Event Handlers
		private void ClosePopup()
		{
			string cmd = String.Empty;
			// The opener gets the command name back so it can run a follow-up command. It is empty
			// when none was passed.
			if (!String.IsNullOrEmpty(CommandName))
				cmd = new CommandParameters(CommandName).ToString();

			CommandHandler.RegisterCloseOpenedFrameScript(Page, cmd, true);
		}
		#endregion
	}
}
