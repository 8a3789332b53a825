/*
 * A user control that declares a protected edit view control field and has an empty load handler.
 */
using System;
using System.Web;
using System.Web.UI;
using Mediachase.Commerce.Manager.Core;
using Mediachase.Web.Console.BaseClasses;

namespace Mediachase.Commerce.Manager.Market
{
	public class SiteImport : BaseUserControl
	{
		protected Mediachase.Commerce.Manager.Core.Controls.EditViewControl ViewControl;

		protected void Page_Load(object sender, EventArgs e)
		{

		}
	}
}
