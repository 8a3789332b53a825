/*
 * Deletes the credit cards selected in a list view by overriding ProcessSelectedItems of its
 * list-view selection handler base.
 */
using System.Linq;
using Mediachase.BusinessFoundation.Data;
using Mediachase.Commerce.Customers;
using Mediachase.Commerce.Manager.Apps.Core.CommandHandlers.Common;
using Mediachase.Web.Console.Controls;

namespace Mediachase.Commerce.Manager.Apps.Customer.CommandHandlers
{
    public class DeleteSelectedCreditCardHandler : CalretecListViewSelectionHandlerBase
    {
        protected override void ProcessSelectedItems(string[] items)
        {
            for (int i = 0; i < items.Length; i++)
            {
                string[] itemKeys = CalretecListView.GetPrimaryKeyIdStringItems(items[i]);
                if (itemKeys != null)
                {
                    // Only the first key string per item is parsed. Items whose key lookup returns
                    // null are skipped.
                    CreditCard.Delete(PrimaryKeyId.Parse(itemKeys.First()));
                }
            }
        }
    }
}
