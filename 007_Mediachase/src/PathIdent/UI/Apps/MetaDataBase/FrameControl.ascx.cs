/*
 * Sends every request that loads this control on to the meta class list admin page.
 */
namespace PathIdent.UI.Apps.MetaDataBase
{
	using System;
	using System.Web;
	using System.Web.Security;
	using System.Web.UI;
	using System.Web.UI.HtmlControls;
	using System.Web.UI.WebControls;
	using System.Web.UI.WebControls.WebParts;

	/// <summary>
	///		Summary description for FrameControl.
	/// </summary>
	public class FrameControl : System.Web.UI.UserControl
	{
		protected void Page_Load(object sender, System.EventArgs e)
		{
			// The one-argument Redirect ends the current response, so no later rendering runs.
			Response.Redirect("~/Apps/MetaDataBase/Pages/Admin/MetaClassList.aspx");
		}
	}
}
