using System;
using System.Text;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using EPiServer.Security;

using Mediachase.BusinessFoundation;
using Mediachase.BusinessFoundation.Data;
using Mediachase.Commerce.Customers;
using Mediachase.Commerce.Manager.Apps.Common.Design;
using Mediachase.Commerce.Security;
using Mediachase.Ibn.Web.UI;

namespace Mediachase.Commerce.Manager.Apps.Customer.Modules
{
	public partial class MembershipAccountView : System.Web.UI.UserControl
	{
		protected BlockHeaderLight bhl;
		protected HtmlTableRow trUsername;
		protected Label UserNameLabel;
		protected Literal lblUserName;
		protected Label Label11;
		protected Label IsLockedOut;
		protected HtmlTableRow trDescription;
		protected Label lblDescr;
		protected Literal lblDecr;
		protected Label Label8;
		protected Label LastActivityDate;
		protected HtmlTableRow trEmail;
		protected Label Label3;
		protected Literal lblEmail;
		protected Label Label12;
		protected Label LastLoginDate;
		protected HtmlTableRow trPasswordChanged;
		protected Label Label13;
		protected Label LastPasswordChangedDate;
		protected HtmlTableRow trNoAccount;
		protected Label Label2;
		protected Button btnDeleteAccount;
		protected LinkButton btnRefresh;

		#region Properties
		/// <summary>
		/// Gets the entity id.
		/// </summary>
		/// <value>The entity id.</value>
		public PrimaryKeyId EntityId
		{
			get
			{
				PrimaryKeyId retVal = PrimaryKeyId.Empty;
				// Read from Request, so a form, cookie or server variable named ObjectId is also
				// accepted.
				if (Request["ObjectId"] != null)
					retVal = PrimaryKeyId.Parse(Request["ObjectId"]);
				return retVal;
			}
		}
		#endregion

		#region Event Handlers
		/// <summary>
		/// Handles the PreRender event of the Page control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		protected void Page_PreRender(object sender, EventArgs e)
		{
			// Binding in PreRender lets the view reflect changes made by click handlers earlier in
			// the same request.
			BindData();
		}

		/// <summary>
		/// Handles the Load event of the Page control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		protected void Page_Load(object sender, EventArgs e)
		{
			StringBuilder sb = new StringBuilder();
			// Lets other frames call fn_rebind to post back through btnRefresh; its params
			// argument is ignored. A fresh key each time keeps the registration from being skipped
			// as a duplicate.
			sb.Append("function fn_rebind(params){");
			sb.AppendFormat(this.Page.ClientScript.GetPostBackEventReference(btnRefresh, ""));
			sb.Append("}");
			ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), Guid.NewGuid().ToString("N"), sb.ToString(), true);
			// Attached on every load because event wiring is not kept between postbacks.
			btnDeleteAccount.Click += new EventHandler(btnDeleteAccount_Click);
		}
		#endregion

		#region Private methods
		/// <summary>
		/// Gets the CMD link.
		/// </summary>
		/// <param name="cmdName">Name of the CMD.</param>
		/// <returns></returns>
		private string GetCmdManagerCommand(string cmdName, System.Collections.Generic.Dictionary<string, string> parameters)
		{
			return CommandManager.GetCurrent(this.Page).AddCommand("Contact", "EntityView", "ContactMembershipAccount-List", new CommandParameters(cmdName, parameters));
		}

		protected void btnRefresh_OnClick(object sender, EventArgs e)
		{
			CHelper.RequireDataBind();
		}
		#endregion

		/// <summary>
		/// Shows the contact's membership account: its name, lock state, e-mail and dates, or the
		/// no-account row when the contact has none.
		/// </summary>
		private void BindData()
		{
			MembershipUser user = CustomerContext.Current.GetUserForContactId(EntityId);
			bool hasAccount = user != null;
			trUsername.Visible = trDescription.Visible = trEmail.Visible = trPasswordChanged.Visible = hasAccount;
			trNoAccount.Visible = !hasAccount;
			btnDeleteAccount.Visible = hasAccount && !CustomerContext.Current.IsAdminContact(EntityId);
			if (!hasAccount)
				return;
			lblUserName.Text = user.UserName;
			IsLockedOut.Text = user.IsLockedOut.ToString();
			lblDecr.Text = user.Comment;
			lblEmail.Text = user.Email;
			LastActivityDate.Text = user.LastActivityDate.ToString();
			LastLoginDate.Text = user.LastLoginDate.ToString();
			LastPasswordChangedDate.Text = user.LastPasswordChangedDate.ToString();
		}

		private void btnDeleteAccount_Click(object sender, EventArgs e)
		{
			// An admin contact's login is never deleted here.
			if (!CustomerContext.Current.IsAdminContact(EntityId))
			{
				var user = CustomerContext.Current.GetUserForContactId(EntityId);
				if (user != null)
				{
					SecurityContext.Current.DeleteUserAndAllRelatedData(user);
					CHelper.RequireDataBind();
				}

				// We need to reset userId: delete it
				var contact = CustomerContext.Current.GetContactById(EntityId);
				if (contact != null)
				{
					// Since userId in CSContact is not nullable, generate a totally new GUID for it
					contact.UserId = Guid.NewGuid().ToString();
					contact.SaveChanges();
				}
			}
		}
	}
}
