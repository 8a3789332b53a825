using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Mediachase.Commerce.Customers.Profile;
using Mediachase.UI.Web.Modules;
using McDataContext = Mediachase.BusinessFoundation.Data.DataContext;
using MMC = Mediachase.BusinessFoundation.Data.Meta.Management;

namespace Mediachase.Ibn.Web.UI.MetaUIEntity.Pages
{
	/// <summary>
	/// Code-behind for the profile edit dialog; the page does nothing on load.
	/// </summary>
	public class ProfileEdit : System.Web.UI.Page
	{
		/// <summary>
		/// Filled from the markup control with the same id.
		/// </summary>
		protected DialogTemplateNextNew pT;

		/// <summary>
		/// Handles the Load event of the Page control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		protected void Page_Load(object sender, EventArgs e)
		{
		}
	}
}
