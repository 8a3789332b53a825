/*
 * Deletes the jurisdiction groups selected in a list view. It inherits the "type" parsing and the
 * permission-based IsEnable from JurisdictionDeleteHandler, so deleting groups requires the same
 * permission as deleting jurisdictions of that type.
 */
using EPiServer.Security;
using Mediachase.Commerce.Manager.Apps.Core.CommandHandlers.Common;
using Mediachase.Commerce.Orders.Dto;
using Mediachase.Commerce.Orders.Managers;
using Mediachase.Commerce.Security;
using Mediachase.Web.Console.Common;
using Mediachase.Web.Console.Controls;

namespace Mediachase.Commerce.Manager.Order.CommandHandlers
{
	public class JurisdictionGroupDeleteHandler : JurisdictionDeleteHandler
	{
		protected override void ProcessSelectedItems(string[] items)
		{
			for (int i = 0; i < items.Length; i++)
			{
				string[] primaryKeyIdStringItems = CalretecListView.GetPrimaryKeyIdStringItems(items[i]);
				if (primaryKeyIdStringItems != null)
				{
					// The first key part is taken as the group id, and a non-numeric value throws.
					JurisdictionDto jurisdictionGroup = JurisdictionManager.GetJurisdictionGroup(int.Parse(primaryKeyIdStringItems[0]));
					if (jurisdictionGroup != null && jurisdictionGroup.JurisdictionGroup.Count > 0)
					{
						JurisdictionDto jurisdictionDto = jurisdictionGroup.Copy() as JurisdictionDto;
						// Only the first group row of the loaded DTO is deleted, then the whole
						// copy is saved.
						jurisdictionDto.JurisdictionGroup[0].Delete();
						JurisdictionManager.SaveJurisdiction(jurisdictionDto);
					}
				}
			}
		}
	}
}
