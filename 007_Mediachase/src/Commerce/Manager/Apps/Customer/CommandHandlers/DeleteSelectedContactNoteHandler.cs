/*
 * Deletes the contact notes selected in a list view. It looks each note up through
 * BusinessManager.List by its ContactNoteId instead of deleting by key directly.
 */
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Business;
using Mediachase.Commerce.Customers;
using Mediachase.Commerce.Manager.Apps.Core.CommandHandlers.Common;
using Mediachase.Web.Console.Controls;

namespace Mediachase.Commerce.Manager.Apps.Customer.CommandHandlers
{
    public class DeleteSelectedContactNoteHandler : CalretecListViewSelectionHandlerBase
    {
        protected override void ProcessSelectedItems(string[] items)
        {
            for (int i = 0; i < items.Length; i++)
            {
                string[] itemKeys = CalretecListView.GetPrimaryKeyIdStringItems(items[i]);
                if (itemKeys != null)
                {
                    // Each key string of the item becomes an EqualElement filter on ContactNoteId,
                    // and all of them go into one List call.
                    FilterElementCollection fec = new FilterElementCollection();
                    foreach (string itemKey in itemKeys)
                    {
                        FilterElement fe = FilterElement.EqualElement("ContactNoteId", itemKey.ToString());
                        fec.Add(fe);
                    }

                    // Each returned EntityObject is deleted on its own. If List finds none,
                    // nothing happens and nothing is reported.
                    foreach (EntityObject eo in BusinessManager.List("ContactNote", fec.ToArray()))
                    {
                        BusinessManager.Delete(eo);
                    }
                }
            }
        }
    }
}
