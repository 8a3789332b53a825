/*
 * Deletes the pick lists selected in a list view. It loads every pick list into one copied DTO and
 * looks up each selected id there. Pick lists that still have packing shipments are skipped. All
 * the marked rows are then written back with a single save.
 */
using Mediachase.Commerce.Manager.Apps.Core.CommandHandlers.Common;
using Mediachase.Commerce.Orders.Dto;
using Mediachase.Commerce.Orders.Managers;
using Mediachase.Ibn.Web.UI;
using Mediachase.Web.Console.Controls;
using System.Collections.Generic;
using System.Globalization;

namespace Mediachase.Commerce.Manager.Order.CommandHandlers
{
	public class DeleteSelectedPickListHandler : CalretecListViewSelectionHandlerBase
	{
		protected override void ProcessSelectedItems(string[] items)
		{
			// All changes are made on this copy and saved once at the end, so one save covers
			// every selected pick list.
			PickListDto pickListDto = PickListManager.GetDto().Copy() as PickListDto;
			if (items != null && pickListDto != null)
			{
				List<PickListDto.PickListRow> pickListsToDelete = new List<PickListDto.PickListRow>();
				for (int i = 0; i < items.Length; i++)
				{
					string[] primaryKeyIdStringItems = CalretecListView.GetPrimaryKeyIdStringItems(items[i]);
					if (primaryKeyIdStringItems != null)
					{
						// The first key part must be an integer, or int.Parse throws a
						// FormatException and no save happens.
						int pickListId = int.Parse(primaryKeyIdStringItems[0], NumberStyles.Integer, CultureInfo.InvariantCulture);
						PickListDto.PickListRow pickListById = PickListManager.GetPickListById(pickListDto, pickListId);
						// A pick list with at least one packing shipment is left in place without
						// notice.
						if (pickListById != null && PickListManager.GetPackingShipmentsCount(pickListId) == 0)
						{
							pickListsToDelete.Add(pickListById);
						}
					}
				}
				// Rows are deleted only after every id has been looked up, so all lookups run
				// against the unmodified copy.
				foreach (PickListDto.PickListRow item in pickListsToDelete)
				{
					item.Delete();
				}
				PickListManager.SaveDto(pickListDto);
			}
		}
	}
}
