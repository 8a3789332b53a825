using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using Mediachase.Commerce.Core;
using Mediachase.Commerce.Customers;
using Mediachase.Commerce.Manager.Apps_Code.Customer;
using Mediachase.Commerce.Security;
using Mediachase.Ibn.Web.UI;
using Mediachase.Ibn.Web.UI.MetaUIEntity.Modules;
using Mediachase.Web.Console.Controls;
using Mediachase.Web.Console.Interfaces;

namespace Mediachase.Commerce.Manager.Apps.Customer.Modules 
{
	public partial class RoleAssignmentEdit : System.Web.UI.UserControl
	{
		protected System.Web.UI.WebControls.Label lblErrorInfo;
		protected System.Web.UI.WebControls.Literal Literal1;
		protected RoleFilter uc1SecurityRoleFilter;
		protected System.Web.UI.WebControls.Literal Literal4;
		protected System.Web.UI.WebControls.CheckBox chkbOnlyForOwner;

		protected System.Web.UI.WebControls.Literal Literal3;
		protected Mediachase.Ibn.Web.UI.MetaUIEntity.Modules.EntityDropDown refObjects;
		protected System.Web.UI.WebControls.Button RefreshButton;
		protected System.Web.UI.HtmlControls.HtmlTableRow CheckModeRow;
		protected System.Web.UI.WebControls.Literal Literal2;
		protected System.Web.UI.WebControls.DropDownList ddlCheckMode;
		protected System.Web.UI.WebControls.Button btnSave;
		protected System.Web.UI.WebControls.Button CancelButton;

		/// <summary>
		/// Gets or sets the current validation group.
		/// </summary>
		/// <value>The current validation group.</value>
		public string CurrentValidationGroup
		{
			get 
			{ 
				return this._currentValidationGroup; 
			}
			set 
			{ 
				this._currentValidationGroup = value; 
			}
		}
		/// <summary>
		/// Default group shared by the role filter's required validator and the save button, so the
		/// client check covers only this form's fields.
		/// </summary>
		private string _currentValidationGroup = "SecurityRoleVG";

		/// <summary>
		/// Gets the current role assignment info.
		/// </summary>
		/// <value>The current role assignment info.</value>
		private RoleAssignmentInfo CurrentRoleAssignmentInfo
		{
			// Null when RoleAssignId is absent or empty; the query value is parsed again on every
			// access.
			get 
			{
				string roleAssignId = this.RoleAssignId;

				RoleAssignmentInfo info = null;
				if (!String.IsNullOrEmpty(roleAssignId))
					info = RoleAssignmentInfo.Parse(roleAssignId);

				return info;
			}
		}

		/// <summary>
		/// Gets the customer contact id.
		/// </summary>
		/// <value>The customer contact id.</value>
		private string CustomerContactId
		{
			get
			{
				String res = String.Empty;

				// An absent parameter yields an empty string, not null.
				if (Request.QueryString["CustomerContactId"] != null)
					res = Request.QueryString["CustomerContactId"];

				return res;
			}
		}

		protected string CommandName
		{
			get
			{
				String res = String.Empty;

				if (Request.QueryString["commandName"] != null)
					res = Request.QueryString["commandName"];

				return res;
			}
		}

		/// <summary>
		/// Gets the role assign id.
		/// </summary>
		/// <value>The role assign id.</value>
		private string RoleAssignId
		{
			get
			{
				// Returns null when the parameter is absent, which is what IsEdit tests.
				String res = null;

				if (Request.QueryString["RoleAssignId"] != null)
					res = Request.QueryString["RoleAssignId"];

				return res;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this instance is edit.
		/// </summary>
		/// <value><c>true</c> if this instance is edit; otherwise, <c>false</c>.</value>
		private bool IsEdit
		{
			get
			{
				return (this.RoleAssignId != null);
			}
		}

		/// <summary>
		/// Gets a value indicating whether this instance is new.
		/// </summary>
		/// <value><c>true</c> if this instance is new; otherwise, <c>false</c>.</value>
		private bool IsNew
		{
			get
			{
				return (this.CustomerContactId != null);
			}
		}

		/// <summary>
		/// Gets the selected org.
		/// </summary>
		/// <value>The selected org.</value>
		public Mediachase.BusinessFoundation.Data.PrimaryKeyId SelectedOrg
		{
			get 
			{
				return (Mediachase.BusinessFoundation.Data.PrimaryKeyId)refObjects.ObjectId;
			}
		}

		/// <summary>
		/// Handles the Load event of the Page control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		protected void Page_Load(object sender, System.EventArgs e)
		{
			// Controls are filled only on the first request; postbacks keep the user's choices.
			if (!IsPostBack)
			{
				this.BindCheckModeList();

				// Fill data
				if (IsEdit)
				{
					// organization
					if (!String.IsNullOrEmpty(CurrentRoleAssignmentInfo.Organization))
					{
						// An empty organization key means an unscoped assignment, so check mode is
						// disabled and reset.
						if (Mediachase.BusinessFoundation.Data.PrimaryKeyId.Parse(CurrentRoleAssignmentInfo.Organization) != Mediachase.BusinessFoundation.Data.PrimaryKeyId.Empty)
							SelectOrganization(Mediachase.BusinessFoundation.Data.PrimaryKeyId.Parse(CurrentRoleAssignmentInfo.Organization));
						else
							ResetCheckModeSelection();
					}

					uc1SecurityRoleFilter.SelectedRole = CurrentRoleAssignmentInfo.RoleName;

					// checkmode
					string checkMode = (CurrentRoleAssignmentInfo.CheckMode.HasValue) ? ((int)CurrentRoleAssignmentInfo.CheckMode).ToString() : "0";
					CHelper.SafeSelect(this.ddlCheckMode, checkMode);

					// An owner-only assignment locks the organization picker, as
					// chkbOnlyForOwner_CheckedChanged does.
					refObjects.ReadOnly = CurrentRoleAssignmentInfo.OnlyForOwner;
					this.chkbOnlyForOwner.Checked = CurrentRoleAssignmentInfo.OnlyForOwner;
				}

				if (!SecurityContext.Current.IsSecurityScopeEnable)
				{
					CheckModeRow.Visible = false;
				}

				this.refObjects.ObjectTypes = "Organization";
			}

			// Runs on every request because event handlers must be attached again on each postback
			// for their events to fire.
			this.uc1SecurityRoleFilter.ValidationGroup = this.CurrentValidationGroup;
			this.btnSave.ValidationGroup = this.CurrentValidationGroup;
			this.btnSave.Command += new CommandEventHandler(this.btnSave_Click);
			// Changing the organization posts back as if RefreshButton were clicked, which runs
			// RefreshButton_Click.
			this.refObjects.OnChange = Page.ClientScript.GetPostBackEventReference(this.RefreshButton, string.Empty);
			this.chkbOnlyForOwner.CheckedChanged += new EventHandler(chkbOnlyForOwner_CheckedChanged);

			this.BindValidation();
		}

		/// <summary>
		/// Handles the Init event of the Page control.
		/// </summary>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		protected override void OnInit(EventArgs e)
		{
			this.Page.LoadComplete += new EventHandler(Page_LoadComplete);
			base.OnInit(e);
		}

		/// <summary>
		/// Binds the validation.
		/// </summary>
		private void BindValidation()
		{
			string validationTarget = String.Format("new Array('{0}')", CurrentValidationGroup);
			string postBackTarget = Page.ClientScript.GetPostBackEventReference(btnSave, String.Empty);

			// The postback runs only when RunValidation passes for this group; the trailing return
			// false stops the button's own submit.
			btnSave.OnClientClick = String.Format("javascript:if(RunValidation({0})){1};return false;", validationTarget, postBackTarget);
		}

		/// <summary>
		/// Handles the LoadComplete event of the Page control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void Page_LoadComplete(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Handles the Click event of the btnSave control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		protected void btnSave_Click(object sender, EventArgs e)
		{
			// Validation runs again on the server; invalid input returns without saving.
			Page.Validate();
			if (!Page.IsValid)
				return;

			// Get Role Data

			Mediachase.BusinessFoundation.Data.PrimaryKeyId contactId = Mediachase.BusinessFoundation.Data.PrimaryKeyId.Parse(CustomerContactId);
			string roleName = this.uc1SecurityRoleFilter.SelectedRole;

			// Check Mode
			SecurityCheckMode? check_mode = null;

			// Check mode is captured only while the drop-down is enabled, i.e. after an
			// organization was selected; otherwise it stays null.
			if (ddlCheckMode.Enabled)
				check_mode = (SecurityCheckMode)Convert.ToInt32(ddlCheckMode.SelectedValue);

			try
			{
				// Removing the old assignment and storing the new one share one transaction; an
				// exception leaves it disposed without Commit.
				using (Mediachase.BusinessFoundation.Data.TransactionScope ts = Mediachase.BusinessFoundation.Data.DataContext.Current.BeginTransaction())
				{
					// Cleanup
					if (this.IsEdit)
					{
						// If is edit then we need to remove old role
						RemoveRoleAssignment(CurrentRoleAssignmentInfo);
					}

					// Now, store new assignment values
					MembershipUser mu = CustomerContext.Current.GetUserForContactId(contactId);

					SecurityScope orgScope = null;

					// The owner-only checkbox takes precedence; otherwise a selected organization
					// yields a scoped assignment.
					if (!this.chkbOnlyForOwner.Checked && this.SelectedOrg != Mediachase.BusinessFoundation.Data.PrimaryKeyId.Empty)
						orgScope = new Mediachase.Commerce.Customers.Security.CustomerSecurityScope(this.SelectedOrg);

					Principal principal = SecurityContext.Current.GetPrincipalByUser(mu);
					if (orgScope != null)
					{
						// Requires check_mode to have a value, which holds only while
						// SelectOrganization has left the drop-down enabled.
						ScopeRoleAssignment roleAss = new ScopeRoleAssignment(principal, roleName, orgScope, check_mode.Value);
					}
					else if (this.chkbOnlyForOwner.Checked)
					{
						// Owner only role
						OnlyForOwnerRoleAssignment roleAss = new OnlyForOwnerRoleAssignment(principal, roleName);
					}
					else
					{
						// GLOBAL role
						GlobalRoleAssignment roleAss = new GlobalRoleAssignment(principal, roleName);
					}
					Roles.AddUserToRole(mu.UserName, roleName);

					ts.Commit();
				}
			}
			catch (Exception ex)
			{
				// Any failure shows the exception message and keeps the frame open; the close
				// script is registered only on success.
				lblErrorInfo.Text = ex.Message;
				return;
			}

			string cmd = String.Empty;

			// The commandName query value, if any, is passed along with the close script.
			if (!String.IsNullOrEmpty(this.CommandName))
				cmd = new Mediachase.BusinessFoundation.CommandParameters(this.CommandName).ToString();

			Mediachase.BusinessFoundation.CommandHandler.RegisterCloseOpenedFrameScript(this.Page, cmd);
		}

		/// <summary>
		/// Handles the Click event of the CancelButton control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		protected void CancelButton_Click(object sender, EventArgs e)
		{
			Mediachase.BusinessFoundation.CommandHandler.RegisterCloseOpenedFrameScript(this.Page, String.Empty);
		}

		/// <summary>
		/// Removes the role assignment if the contact has a user.
		/// </summary>
		/// <param name="roleAssignInfo">The role assign info.</param>
		private static void RemoveRoleAssignment(RoleAssignmentInfo roleAssignInfo)
		{
			// Nothing is removed when the contact has no membership user.
			MembershipUser mu = CustomerContext.Current.GetUserForContactId(roleAssignInfo.ContactId);
			if (mu != null)
			{
				SecurityRoleAssignment roleAss = (SecurityRoleAssignment)roleAssignInfo;
				Roles.RemoveUserFromRole(mu.UserName, roleAssignInfo.RoleName);
			}
		}

		#region Check Mode (Scope Only)
		/// <summary>
		/// Binds the check mode list.
		/// </summary>
		private void BindCheckModeList()
		{
			// Cleared first so binding again does not duplicate items.
			ddlCheckMode.Items.Clear();

			// One item per enum member, with the text from the "Customer" resource key
			// "SecurityCheckMode_<name>"; a member without that key makes ToString fail on null.
			foreach (SecurityCheckMode mode in Enum.GetValues(typeof(SecurityCheckMode)))
			{
				ListItem item = new ListItem(GetGlobalResourceObject("Customer", "SecurityCheckMode_" + mode.ToString()).ToString(),
											 ((int)mode).ToString());
				ddlCheckMode.Items.Add(item);
			}

			if (ddlCheckMode.Items != null && ddlCheckMode.Items.Count > 0)
				ddlCheckMode.Items[0].Selected = true;
		}
		#endregion

		#region Refresh
		/// <summary>
		/// Called through refObjects.OnChange; resets, then selects the organization again so check
		/// mode comes back enabled with its default.
		/// </summary>
		protected void RefreshButton_Click(object sender, System.EventArgs e)
		{
			this.ResetCheckModeSelection();
			this.SelectOrganization(this.SelectedOrg);
		}

		private void chkbOnlyForOwner_CheckedChanged(object sender, EventArgs e)
		{
			// Unchecking unlocks the picker but leaves check mode disabled until an organization
			// is selected again.
			refObjects.ReadOnly = chkbOnlyForOwner.Checked;

			if (chkbOnlyForOwner.Checked)
			{
				this.ResetCheckModeSelection();
			}
		}

		private void ResetCheckModeSelection()
		{
			this.ddlCheckMode.Enabled = false;
			// Disabled, but still showing the same default that SelectOrganization selects.
			CHelper.SafeSelect(this.ddlCheckMode, ((int)SecurityCheckMode.AllowInheritRole).ToString());
		}

		private void SelectOrganization(Mediachase.BusinessFoundation.Data.PrimaryKeyId orgId)
		{
			// organization is selected
			CustomerContext.Current.GetOrganizationById(orgId);

			// enable mode drop down
			this.ddlCheckMode.Enabled = true;
			// Same default as ResetCheckModeSelection, so switching between the two keeps the
			// shown value.
			CHelper.SafeSelect(this.ddlCheckMode, ((int)SecurityCheckMode.AllowInheritRole).ToString());

			this.refObjects.ObjectType = "Organization";
			this.refObjects.ObjectId = orgId;
		}
		#endregion

    }
}
