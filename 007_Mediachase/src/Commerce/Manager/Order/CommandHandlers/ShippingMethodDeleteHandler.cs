/*
 * Deletes the selected shipping methods. Each one is looked up by its Guid key, the first method
 * row of a copied DTO is deleted, and that copy is saved.
 */
using Mediachase.Commerce.Manager.Apps.Core.CommandHandlers.Common;
using Mediachase.Commerce.Orders.Dto;
using Mediachase.Commerce.Orders.Managers;
using Mediachase.Web.Console.Controls;
using System;

namespace Mediachase.Commerce.Manager.Order.CommandHandlers
{
	public class ShippingMethodDeleteHandler : CalretecListViewSelectionHandlerBase
	{
		protected override void ProcessSelectedItems(string[] items)
		{
			for (int i = 0; i < items.Length; i++)
			{
				string[] primaryKeyIdStringItems = CalretecListView.GetPrimaryKeyIdStringItems(items[i]);
				if (primaryKeyIdStringItems != null)
				{
					// A malformed Guid throws a FormatException and ends the loop after earlier
					// deletions were already saved.
					ShippingMethodDto shippingMethod = ShippingManager.GetShippingMethod(new Guid(primaryKeyIdStringItems[0]), true);
					// Methods returned as null or without rows are skipped.
					if (shippingMethod != null && shippingMethod.ShippingMethod.Count > 0)
					{
						ShippingMethodDto shippingMethodDto = shippingMethod.Copy() as ShippingMethodDto;
						shippingMethodDto.ShippingMethod[0].Delete();
						ShippingManager.SaveShipping(shippingMethodDto);
					}
				}
			}
		}
	}
}
