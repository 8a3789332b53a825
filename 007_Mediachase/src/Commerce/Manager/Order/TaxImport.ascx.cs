/*
 * Tax import control; on each load it validates the user's permission to import taxes, checked
 * through the Order.TaxesImport flag.
 */
using System;
using Mediachase.Commerce.Manager.Core;
using Mediachase.Commerce.Manager.Core.Controls;
using Mediachase.Web.Console.BaseClasses;

namespace Mediachase.Commerce.Manager.Order
{
	public class TaxImport : CatalogBaseUserControl
	{
		protected EditViewControl ViewControl;

		protected void Page_Load(object sender, EventArgs e)
		{
			ValidatePermission(x => x.Order.TaxesImport);
		}
	}
}
