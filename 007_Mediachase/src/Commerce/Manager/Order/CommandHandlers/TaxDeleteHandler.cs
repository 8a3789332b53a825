/*
 * Deletes the selected taxes. Each integer id is loaded on its own, the first tax row of a copy is
 * deleted, and the copy is saved.
 */
using Mediachase.Commerce.Manager.Apps.Core.CommandHandlers.Common;
using Mediachase.Commerce.Orders.Dto;
using Mediachase.Commerce.Orders.Managers;
using Mediachase.Web.Console.Controls;

namespace Mediachase.Commerce.Manager.Order.CommandHandlers
{
    public class TaxDeleteHandler : CalretecListViewSelectionHandlerBase
	{
		protected override void ProcessSelectedItems(string[] items)
		{
			for (int i = 0; i < items.Length; i++)
			{
				string[] primaryKeyIdStringItems = CalretecListView.GetPrimaryKeyIdStringItems(items[i]);
				if (primaryKeyIdStringItems != null)
				{
					// A non-numeric first key part makes int.Parse throw.
					TaxDto tax = TaxManager.GetTax(int.Parse(primaryKeyIdStringItems[0]));
					if (tax != null && tax.Tax.Count > 0)
					{
						TaxDto taxDto = tax.Copy() as TaxDto;
						taxDto.Tax[0].Delete();
						TaxManager.SaveTax(taxDto);
					}
				}
			}
		}
	}
}
