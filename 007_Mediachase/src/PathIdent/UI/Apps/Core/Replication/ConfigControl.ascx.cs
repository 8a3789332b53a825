namespace PathIdent.UI.Apps.Core.Replication
{
	using System;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.HtmlControls;
	using System.Web.UI.WebControls;
	using System.Web.UI.WebControls.WebParts;

	/// <summary>
	/// Summary description for ConfigControl.
	/// </summary>	
	public class ConfigControl : System.Web.UI.UserControl
	{
		#region Page_Load
		/// <summary>
		/// Handles the Load event of the Page control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		protected void Page_Load(object sender, System.EventArgs e)
		{

		}
		#endregion
	}
}
