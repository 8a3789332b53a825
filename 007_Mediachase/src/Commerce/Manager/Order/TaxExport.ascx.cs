using System;
using Mediachase.Commerce.Manager.Core;
using Mediachase.Commerce.Manager.Core.Controls;
using Mediachase.Commerce.Orders.Dto;
using Mediachase.Commerce.Orders.Managers;
using Mediachase.Web.Console.BaseClasses;

namespace Mediachase.Commerce.Manager.Order
{
	/// <summary>
	/// Tax export page; its load handler checks the permission to view taxes, which the export lists.
	/// </summary>
	public class TaxExport : CatalogBaseUserControl
	{
		protected EditViewControl ViewControl;

		protected void Page_Load(object sender, EventArgs e)
		{
			ValidatePermission(x => x.Order.TaxesView);
		}
	}
}
