using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Mediachase.UI.Web.Modules;
using McDataContext = Mediachase.BusinessFoundation.Data.DataContext;

namespace Mediachase.Ibn.Web.UI.MetaUIEntity.Pages
{
	/// <summary>
	/// Code-behind for the entity edit popup dialog; it has no load logic of its own.
	/// </summary>
	public class EntityEditPopup : System.Web.UI.Page
	{
		/// <summary>
		/// Filled from the markup control with the same id.
		/// </summary>
		protected DialogTemplateLayout pT;

		/// <summary>
		/// Handles the Load event of the Page control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="T:System.EventArgs"/> object that contains the event data.</param>
		protected void Page_Load(object sender, EventArgs e)
		{
		}
	}
}
