/*
 * Deletes the selected return reasons. Each id is loaded on its own, the first dictionary row of a
 * copy is deleted, and the copy is saved.
 */
using Mediachase.Commerce.Manager.Apps.Core.CommandHandlers.Common;
using Mediachase.Commerce.Orders.Dto;
using Mediachase.Commerce.Orders.Managers;
using Mediachase.Web.Console.Controls;

namespace Mediachase.Commerce.Manager.Order.CommandHandlers
{
    public class ReturnReasonDeleteHandler : CalretecListViewSelectionHandlerBase
	{
		protected override void ProcessSelectedItems(string[] items)
		{
			for (int i = 0; i < items.Length; i++)
			{
				string[] primaryKeyIdStringItems = CalretecListView.GetPrimaryKeyIdStringItems(items[i]);
				if (primaryKeyIdStringItems != null)
				{
					// The first key part must be an integer id, or int.Parse throws.
					ReturnReasonsDto returnReasonById = ReturnReasonsManager.GetReturnReasonById(int.Parse(primaryKeyIdStringItems[0]));
					// Reasons that are missing or have no dictionary rows are skipped without
					// notice.
					if (returnReasonById != null && returnReasonById.ReturnReasonDictionary.Count > 0)
					{
						ReturnReasonsDto returnReasonsDto = returnReasonById.Copy() as ReturnReasonsDto;
						returnReasonsDto.ReturnReasonDictionary[0].Delete();
						ReturnReasonsManager.SaveReturnReason(returnReasonsDto);
					}
				}
			}
		}
	}
}
