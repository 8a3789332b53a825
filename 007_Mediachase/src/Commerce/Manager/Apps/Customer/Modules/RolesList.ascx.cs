/*
 * User control that, on every load, puts the legacy security role system warning from resources
 * into Literal1 and makes it visible.
 */
using System;
using Mediachase.Web.Console.BaseClasses;

namespace Mediachase.Commerce.Manager.Apps.Customer.Modules
{
	public partial class RolesList : ProfileBaseUserControl
	{
		protected System.Web.UI.WebControls.Literal Literal1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			this.Literal1.Text = Resources.Customer.NotUseLegacySecurityRoleSystem_Warning;
			this.Literal1.Visible = true;
		}
	}
}
