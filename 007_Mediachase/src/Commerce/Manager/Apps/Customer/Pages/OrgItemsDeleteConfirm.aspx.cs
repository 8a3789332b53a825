/*
 * Page code-behind holding one dialog template control field; its load handler does nothing.
 */
using System;
using System.Web.UI;

namespace Mediachase.Commerce.Manager.Apps.Customer.Pages
{
	public class OrgItemsDeleteConfirm : System.Web.UI.Page
	{
		protected Mediachase.UI.Web.Modules.DialogTemplateNextNew pT;

		protected void Page_Load(object sender, System.EventArgs e)
		{
			
		}
	}
}
