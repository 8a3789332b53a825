/*
 * Deletes the customer addresses selected in a list view by overriding ProcessSelectedItems of its
 * list-view selection handler base.
 */
using System.Linq;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Business;
using Mediachase.Commerce.Customers;
using Mediachase.Commerce.Manager.Apps.Core.CommandHandlers.Common;
using Mediachase.Commerce.Security;
using Mediachase.Web.Console.Config;
using Mediachase.Web.Console.Controls;
using EPiServer.Security;

namespace Mediachase.Commerce.Manager.Apps.Customer.CommandHandlers
{
	public class DeleteSelectedAddressHandler : CalretecListViewSelectionHandlerBase
	{
		#region Overrides

		protected override void ProcessSelectedItems(string[] items)
		{
			for (int i = 0; i < items.Length; i++)
			{
				string[] itemKeys = CalretecListView.GetPrimaryKeyIdStringItems(items[i]);
					if (itemKeys != null)
					{
                        // Only the first key string of each item is parsed and deleted. Items
                        // whose key lookup returns null are skipped without error.
                        CustomerAddress.Delete(PrimaryKeyId.Parse(itemKeys.First()));
					}
			}
		}

        #endregion
    }
}
