/*
 * Adds or edits the membership login tied to a customer contact. The login is found from the
 * UserName query value first, then from the contact id. On the first request Page_Load shows the
 * password row only when the contact has no login, and BindData fills the form from the login or
 * from the contact's e-mail. btnSave_ServerClick runs the validators and, if there is no login,
 * creates one, links it to the contact and gives it the default roles. It then writes comment,
 * e-mail and approval back to the login and closes the frame.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using EPiServer.Security;

using Mediachase.BusinessFoundation;
using Mediachase.BusinessFoundation.Data;
using Mediachase.Commerce.Core;
using Mediachase.Commerce.Customers;
using Mediachase.Commerce.Extensions;
using Mediachase.Commerce.Manager.Core.Controls;
using Mediachase.Commerce.Security;

using Resources;

namespace Mediachase.Commerce.Manager.Apps.Customer.Modules
{
	public class MembershipAccountEdit : MCDataBoundControl
	{
		protected Label lblErrorInfo;
		protected Label UserNameLabel;
		protected TextBox UserNameTextBox;
		protected RequiredFieldValidator UserNameRequired;
		protected HtmlTableRow TrPassword;
		protected Label LabelPassword;
		protected TextBox TbPassword;
		protected RequiredFieldValidator PasswordRequired;
		protected CustomValidator PasswordCustomValidator;
		protected Label Label14;
		protected TextBox tbDescription;
		protected Label Label5;
		protected TextBox tbEmailText;
		protected RequiredFieldValidator RequiredFieldValidator1;
		protected RegularExpressionValidator RegularExpressionValidator1;
		protected Label Label6;
		protected BooleanEditControl IsApproved;
		protected IMButton btnSave;
		protected IMButton btnCancel;

		#region Properties
		/// <summary>
		/// Roles given to each login this control creates; AssignDefaultRolesToUser adds only the
		/// ones the user lacks.
		/// </summary>
		static readonly string[] DefaultUserRoles = new[] { AppRoles.RegisteredRole, AppRoles.EveryoneRole };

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

				// When the ContactId query value is absent or parses to Empty, the contact is
				// looked up through the user named by the UserName query value; if neither
				// resolves, Empty is returned.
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


		protected MembershipUser CurrentMembershipUser
		{
			get
			{
				MembershipUser retVal = null;

				// A non-empty UserName query value takes precedence; ContactId is consulted only
				// when it is null or empty.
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
		#endregion

		protected void Page_Load(object sender, EventArgs e)
		{
			lblErrorInfo.Text = String.Empty;
			if (!IsPostBack)
			{
				// The password row appears only when the contact has no login yet, because only
				// the create path in btnSave_ServerClick uses TbPassword.
				TrPassword.Visible = !IsEditMode;
				BindData();
			}

			BindButtons();
		}

		protected bool IsEditMode
		{
			get
			{
				// Looks up by ContactId only, which may itself have been resolved from the
				// UserName query value.
				return CustomerContext.Current.GetUserForContactId(ContactId) != null;
			}
		}

		/// <summary>
		/// Binds the buttons.
		/// </summary>
		private void BindButtons()
		{
			btnSave.Text = (string)GetGlobalResourceObject("Common", "btnOK");
			btnSave.CustomImage = this.Page.ResolveUrl("~/Apps/MetaDataBase/images/ok-button.gif");

			btnCancel.Text = (string)GetGlobalResourceObject("Common", "btnCancel");
			btnCancel.CustomImage = this.Page.ResolveUrl("~/Apps/MetaDataBase/images/cancel-button.gif");
			btnCancel.Attributes.Add("onclick", CommandHandler.GetCloseOpenedFrameScript(this.Page, String.Empty, false, true));
		}

		private void BindData()
		{
			MembershipUser user = CurrentMembershipUser;
			if (user != null)
			{
				UserNameTextBox.Text = user.UserName;
				// UserName_ServerValidator skips its duplicate check while this box is disabled,
				// so an existing login is not rejected for matching its own name.
				UserNameTextBox.Enabled = false;
				tbDescription.Text = user.Comment;
				tbEmailText.Text = user.Email;
				IsApproved.IsSelected = user.IsApproved;
			}
			else
			{
				var contact = CustomerContext.Current.GetContactById(ContactId);
				if (contact != null)
				{
					// Contact e-mail, used only as a starting value for a new login.
					tbEmailText.Text = contact.Email;
				}
			}
		}

		public void UserName_ServerValidator(object sender, ServerValidateEventArgs args)
		{
			MembershipUser user = Membership.GetUser(UserNameTextBox.Text);
			// Valid when no login has this name, or when the box is disabled for an existing
			// login. For example, typing "alice" for a new login while "alice" exists fails.
			if (user == null || (user != null && !this.UserNameTextBox.Enabled))
			{
				args.IsValid = true;
				return;
			}

			args.IsValid = false;
		}

		public void UserPassword_ServerValidate(object source, ServerValidateEventArgs args)
		{
			args.IsValid = false;

			if (SecurityContext.ValidateMembershipUserPassword(TbPassword.Text) != UserPasswordValidationResult.PasswordOk)
			{
				// The message depends on the policy: with a non-alphanumeric minimum it shows the
				// length and the count, otherwise only the length.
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

			MembershipUser user = CurrentMembershipUser;

			if (user == null)
			{
				// Need to create a user
				MembershipCreateStatus status;
				// Created unapproved with no question or answer; the approval checkbox is applied
				// further down before UpdateUser.
				user = Membership.CreateUser(UserNameTextBox.Text, TbPassword.Text, tbEmailText.Text, null, null, false, out status);

				// A duplicate name gets its own message; any other non-success status is shown by
				// its enum name and stops the save.
				if (status == MembershipCreateStatus.DuplicateUserName)
				{
					lblErrorInfo.Text = "A user already exists for the username specified. Please use a different username.";
					return;
				}

				if (status != MembershipCreateStatus.Success)
				{
					lblErrorInfo.Text = "Create user operation error : " + status.ToString();
					return;
				}

				// Associate the user with the contact
				CustomerContact contact = CustomerContext.Current.GetContactById(ContactId);
				// The contact's UserId stores the username in the typed form produced by
				// MapUserKey, which links the contact to the new login.
				contact.UserId = new MapUserKey().ToTypedString(user.UserName);
				contact.SaveChanges();
				AssignDefaultRolesToUser(user);
			}

			user.Comment = tbDescription.Text;
			// The e-mail is assigned only when it differs ignoring case, so a change in case alone
			// keeps the stored address.
			if (!String.Equals(user.Email, tbEmailText.Text, StringComparison.OrdinalIgnoreCase))
			{
				user.Email = tbEmailText.Text;
			}
			user.IsApproved = IsApproved.IsSelected;

			try
			{
				Membership.UpdateUser(user);
			}
			catch (Exception ex)
			{
				// Errors from UpdateUser are shown in lblErrorInfo and the frame stays open.
				lblErrorInfo.Text = ex.Message;
				return;
			}

			string cmd = String.Empty;
			// When a commandName query value is present, it is passed to the opener as command
			// parameters when the frame closes.
			if (!String.IsNullOrEmpty(CommandName))
				cmd = new CommandParameters(CommandName).ToString();

			CommandHandler.RegisterCloseOpenedFrameScript(Page, cmd, true);
		}
		private static void AssignDefaultRolesToUser(MembershipUser user)
		{
			if (user == null)
			{
				throw new ArgumentNullException("user");
			}

			foreach (var role in DefaultUserRoles)
			{
				// Only roles the user does not already hold are added.
				if (!Roles.IsUserInRole(user.UserName, role))
				{
					Roles.AddUserToRole(user.UserName, role);
				}
			}
		}
	}
}
