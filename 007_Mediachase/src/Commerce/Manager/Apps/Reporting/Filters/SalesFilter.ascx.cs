/*
 * Code-behind of a filter user control; its Page_Load does nothing, so the controls keep their
 * markup and posted values.
 */
namespace Mediachase.Commerce.Manager.Apps.Reporting.Filters
{
	using System;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.HtmlControls;
	using System.Web.UI.WebControls;

	using Mediachase.Web.Console.BaseClasses;
	using Mediachase.Ibn.Web.UI;

	public partial class SalesFilter : System.Web.UI.UserControl
	{
		protected void Page_Load(object sender, System.EventArgs e)
		{
		}
	}
}
