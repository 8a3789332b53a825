using System;
using System.Workflow.ComponentModel;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Catalog.Managers;
using Mediachase.Commerce.Catalog.Objects;

namespace Mediachase.Commerce.Workflow.Activities
{
    /// <summary>
    /// Removes, with a warning, each line item whose catalog entry is gone, inactive or outside its selling dates, and
    /// each line item with no quantity.
    /// </summary>
    public class ValidateLineItemsActivity : OrderGroupActivityBase
    {
        protected override ActivityExecutionStatus Execute(ActivityExecutionContext executionContext)
        {
            DateTime now = DateTime.UtcNow;
            foreach (var formAndLine in GetLineItems())
            {
                var lineItem = formAndLine.Value;
                if (lineItem.Quantity <= 0m)
                {
                    RemoveLineItem(formAndLine.Key, lineItem);
                    AddWarning("LineItemRemoved-" + lineItem.Code, string.Format("Item \"{0}\" has been removed from the cart because its quantity is zero.", lineItem.DisplayName ?? lineItem.Code));
                    continue;
                }

                Entry entry = CatalogContext.Current.GetCatalogEntry(lineItem.Code, new CatalogEntryResponseGroup(CatalogEntryResponseGroup.ResponseGroup.CatalogEntryInfo));
                if (entry == null || !entry.IsActive || entry.StartDate.ToUniversalTime() > now || entry.EndDate.ToUniversalTime() < now)
                {
                    RemoveLineItem(formAndLine.Key, lineItem);
                    AddWarning("LineItemCodeRemoved-" + lineItem.Code, string.Format("The catalog entry \"{0}\" of the line item is no longer for sale. The line item has been removed.", lineItem.Code));
                }
            }

            return ActivityExecutionStatus.Closed;
        }
    }
}
