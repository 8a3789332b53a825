/*
 * Deletes the shipping packages selected in a list view. Each id is loaded into its own DTO, and
 * only the first package row of a copy is deleted and saved.
 */
using Mediachase.Commerce.Manager.Apps.Core.CommandHandlers.Common;
using Mediachase.Commerce.Orders.Dto;
using Mediachase.Commerce.Orders.Managers;
using Mediachase.Web.Console.Controls;

namespace Mediachase.Commerce.Manager.Order.CommandHandlers
{
	public class PackageDeleteHandler : CalretecListViewSelectionHandlerBase
	{
		protected override void ProcessSelectedItems(string[] items)
		{
			for (int i = 0; i < items.Length; i++)
			{
				string[] primaryKeyIdStringItems = CalretecListView.GetPrimaryKeyIdStringItems(items[i]);
				if (primaryKeyIdStringItems != null)
				{
					// The first key part is parsed as an integer package id; packages that come
					// back null or with no rows are skipped.
					ShippingMethodDto shippingPackage = ShippingManager.GetShippingPackage(int.Parse(primaryKeyIdStringItems[0]));
					if (shippingPackage != null && shippingPackage.Package.Count > 0)
					{
						ShippingMethodDto shippingMethodDto = shippingPackage.Copy() as ShippingMethodDto;
						shippingMethodDto.Package[0].Delete();
						// One save per selected package, so a failure partway leaves earlier
						// deletions in place.
						ShippingManager.SavePackage(shippingMethodDto);
					}
				}
			}
		}
	}
}
