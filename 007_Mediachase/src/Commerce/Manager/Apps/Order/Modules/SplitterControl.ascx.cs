/*
 * An empty user control; its Page_Load does nothing and it holds no logic.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using Mediachase.Web.Console.Common;

namespace Mediachase.Commerce.Manager.Apps.Order.Modules
{
	public class SplitterControl : System.Web.UI.UserControl
	{
		protected void Page_Load(object sender, EventArgs e)
		{
		}
	}
}
