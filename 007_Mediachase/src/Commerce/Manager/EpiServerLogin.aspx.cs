/*
 * Handles sign-in for the manager pages. Page_Load wires the login control's Authenticate event.
 * The handler reads the control's fields, resolves an active application name and checks the
 * credentials against the membership provider for that application. On success it logs, sets the
 * auth cookie and redirects; on failure it logs and sets the control's failure text. Failed
 * attempts are counted per typed user name in view state, and that count picks between a generic
 * message, a remaining-attempts message and a locked-out message.
 */
using System;
using System.Resources;
using System.Web.Security;
using Mediachase.Ibn.Web.UI;
using Mediachase.Commerce.Core;
using Mediachase.Commerce.Core.Dto;
using Mediachase.Commerce.Core.Managers;
using Mediachase.Ibn;
using System.Web.UI;
using System.Web.UI.WebControls;
using AppContext = Mediachase.Commerce.Core.AppContext;

namespace Mediachase.Commerce.Manager
{
    /// <summary>
    /// Summary description for EPiServerLogin.
    /// </summary>
    public class EPiServerLogin : System.Web.UI.Page
    {
        private const string UserLoginFailureMessage = "Login failed. Please try again.";
        private const string SsoLoginFailureMessage = "Single sign-on failed. Please log in.";
		private const string AccountAlmostLockedPattern = "Login failed. You have {0} attempts to authenticate before your account will be locked.";
		private const string AccountLockedMessage = "Your account is locked. Please contact the administrator.";

        /// <summary>
        /// Keyed by the current user-name text, so counts for different names typed on the same
        /// page are kept apart. Anything but an int, including no entry yet, reads as 0.
        /// </summary>
        private int InvalidLoginAttemptCount
        {
            get
            {
                object value = ViewState[((TextBox)LoginCtrl.FindControl("UserName")).Text];
                if (!(value is int))
                {
                    return 0;
                }

                return (int)value;
            }
            set
            {
                ViewState[((TextBox)LoginCtrl.FindControl("UserName")).Text] = value;
            }
        }

		protected System.Web.UI.HtmlControls.HtmlHead Head1;
		protected System.Web.UI.HtmlControls.HtmlForm form1;
		protected System.Web.UI.WebControls.HyperLink HyperLink1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Panel LoginPanel;
		protected System.Web.UI.WebControls.Login LoginCtrl;
		protected System.Web.UI.WebControls.Panel RegisterPanel;
		protected System.Web.UI.WebControls.CreateUserWizard CreateUserWizard1;
        protected CreateUserWizardStep CreateUserWizardStep1;
        protected HyperLink HyperLinkSysReqs;

		protected void Page_Load(object sender, System.EventArgs e)
		{
			Page.Header.DataBind();

            // Attached on every request, not only the first, because event handlers are not kept
            // between postbacks.
            LoginCtrl.Authenticate += new AuthenticateEventHandler(LoginCtrl_Authenticate);


			if (!IsPostBack)
			{
				// Hide application name if only one application is defined
                LoginCtrl.FindControl("ApplicationRow").Visible = AppContext.Current.GetApplicationDto().Application.Count != 1;

				LoginCtrl.Focus();
			}
		}

        protected void LoginCtrl_Authenticate(object sender, AuthenticateEventArgs e)
        {
            var userName = ((TextBox)LoginCtrl.FindControl("UserName")).Text;
            string password = ((TextBox)LoginCtrl.FindControl("Password")).Text;
            // Null here means no active application matched, which becomes a failure below without
            // checking the password.
            string applicationName = EvaluateApplicationName(((TextBox)LoginCtrl.FindControl("Application")).Text);
            bool remember = ((CheckBox)LoginCtrl.FindControl("RememberMe")).Checked;

            bool isValid = false;
            if (applicationName != null)
            {
                // The provider and its ApplicationName are shared by all requests, so setting the
                // name and validating under one lock keeps another request from switching the
                // application in between.
                lock (Membership.Provider)
                {
                    Membership.Provider.ApplicationName = applicationName;
                    isValid = Membership.ValidateUser(userName, password);
                }
            }

            if (applicationName == null)
            {
                HandleLoginFailure(userName, UserLoginFailureMessage, "Application name is incorrect.");
            }
            else if (isValid)
            {
                HandleLoginSuccess(userName, applicationName, remember, string.Empty);
            }
            else
            {
                InvalidLoginAttemptCount++;

                var user = Membership.GetUser(userName);
                // For example, with MaxInvalidPasswordAttempts of 5 and a third failure, triesLeft
                // is 2 and the remaining-attempts message shows 2. At 0 or below, or if the user
                // is already locked out, the locked message wins.
                var triesLeft = Membership.MaxInvalidPasswordAttempts - InvalidLoginAttemptCount;

                string pageMessage;
                if ((user != null && user.IsLockedOut) || triesLeft <= 0)
                {
                    pageMessage = AccountLockedMessage;
                }
                else if (triesLeft <= 3)
                {
                    pageMessage = string.Format(AccountAlmostLockedPattern, triesLeft);
                }
                else
                {
                    pageMessage = UserLoginFailureMessage;
                }

                HandleLoginFailure(
                    userName,
                    pageMessage,
                    "Login or password are incorrect.");
            }
        }

		private void HandleLoginSuccess(string userName, string applicationName, bool remember, string logNotes)
		{
            LogManager.WriteLog("LOGIN", userName, "login.aspx", "Commerce Manager", "SYSTEM", logNotes, true);

			CHelper.CreateAuthenticationCookie(userName, applicationName, remember);

			string url = FormsAuthentication.GetRedirectUrl(userName, remember);

			// The default page, .axd handler URLs and uploader URLs are not useful landing pages,
			// so they are replaced by the shell start page.
			if (url.Equals(FormsAuthentication.DefaultUrl, StringComparison.OrdinalIgnoreCase) ||
                url.Contains(".axd") ||
                url.Contains("/Apps/Core/Controls/Uploader/"))
				url = "~/Apps/Shell/Pages/episerverdefault.aspx";

			Response.Redirect(url);
		}

		private void HandleLoginFailure(string userName, string pageMessage, string logMessage)
		{
            LogManager.WriteLog("LOGIN", userName, "login.aspx", "Commerce Manager", "SYSTEM", logMessage, false);

			LoginCtrl.FailureText = pageMessage;
		}

        private string EvaluateApplicationName(string applicationName) {
            Mediachase.Commerce.Core.Dto.AppDto applications = AppContext.Current.GetApplicationDto();
            string name = null;

            // With no name typed and exactly one application, that one is used only if it is
            // active. Otherwise the rows are scanned for an active application whose name matches
            // exactly, case included.
            if (String.IsNullOrEmpty(applicationName) && applications.Application.Count == 1)
            {
	            name = applications.Application[0].IsActive ? applications.Application[0].Name : null;
            }
            else
            {
	            foreach (AppDto.ApplicationRow app in applications.Application.Rows)
	            {
		            if (app.Name == applicationName && app.IsActive)
		            {
			            name = app.Name;
			            break;
		            }
	            }
            }
            return name;
        }

	}
}
