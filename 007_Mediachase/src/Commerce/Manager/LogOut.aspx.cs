/*
 * Signs the user out of the manager: each load binds the header, writes a LOGOUT entry to the log
 * and then clears the forms-authentication ticket.
 */
using System;
using Mediachase.Commerce.Core;
using Mediachase.Commerce.Core.Managers;
using System.Web.Security;
using Mediachase.Ibn.Web.UI;

namespace Mediachase.Commerce.Manager
{
	public class Logout : System.Web.UI.Page
	{
		protected System.Web.UI.HtmlControls.HtmlForm form1;
		protected System.Web.UI.WebControls.HyperLink HyperLink1;

		protected void Page_Load(object sender, System.EventArgs e)
		{
			Page.Header.DataBind();

            LogManager.WriteLog("LOGOUT", "login.aspx", "Commerce Manager", "SYSTEM", "", true);
            FormsAuthentication.SignOut();

        }

    }
}
