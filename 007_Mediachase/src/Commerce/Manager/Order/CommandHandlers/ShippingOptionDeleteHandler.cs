/*
 * Deletes the selected shipping options. All shipping methods are loaded once and every match is
 * deleted on a single copy. The copy is saved only if something changed.
 */
using Mediachase.Commerce.Manager.Apps.Core.CommandHandlers.Common;
using Mediachase.Commerce.Orders.Dto;
using Mediachase.Commerce.Orders.Managers;
using Mediachase.Web.Console.Controls;
using System;
using System.Data;

namespace Mediachase.Commerce.Manager.Order.CommandHandlers
{
	public class ShippingOptionDeleteHandler : CalretecListViewSelectionHandlerBase
	{
		protected override void ProcessSelectedItems(string[] items)
		{
			ShippingMethodDto shippingMethods = ShippingManager.GetShippingMethods(null, true);
			// If there are no shipping options at all, the selection is ignored and nothing is
			// saved.
			if (shippingMethods != null && shippingMethods.ShippingOption.Count > 0)
			{
				ShippingMethodDto shippingMethodDto = shippingMethods.Copy() as ShippingMethodDto;
				for (int i = 0; i < items.Length; i++)
				{
					string[] primaryKeyIdStringItems = CalretecListView.GetPrimaryKeyIdStringItems(items[i]);
					if (primaryKeyIdStringItems != null)
					{
						Guid shippingOptionId = new Guid(primaryKeyIdStringItems[0]);
						// DataTable.Select filters with an expression such as
						// ShippingOptionId='<guid>', using the Guid's default hyphenated format.
						ShippingMethodDto.ShippingOptionRow[] optionRows = (ShippingMethodDto.ShippingOptionRow[])shippingMethodDto.ShippingOption.Select(string.Format("ShippingOptionId='{0}'", shippingOptionId));
						if (optionRows != null && optionRows.Length != 0)
						{
							// Only the first matching row is deleted; an id with no match is
							// skipped.
							optionRows[0].Delete();
						}
					}
				}
				// HasChanges avoids a save when none of the selected ids matched a row.
				if (shippingMethodDto.HasChanges())
				{
					ShippingManager.SaveShipping(shippingMethodDto);
				}
			}
		}
	}
}
