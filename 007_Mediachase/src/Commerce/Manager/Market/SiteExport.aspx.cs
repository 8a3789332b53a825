/*
 * A user control with an empty load handler, adding nothing to its base class.
 */
using System;
using System.Web;
using System.Web.UI;
using Mediachase.Commerce.Manager.Core;
using Mediachase.Web.Console.BaseClasses;

namespace Mediachase.Commerce.Manager.Market
{
	public class SiteExport : BaseUserControl
	{
		protected void Page_Load(object sender, EventArgs e)
		{

		}
	}
}
