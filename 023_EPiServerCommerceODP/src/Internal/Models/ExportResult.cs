/*
 * Accumulates export totals across several sends. Refresh adds the given counts to the running
 * sums and appends any failed item names. For example, Refresh(1) followed by Refresh(0, 50)
 * leaves ErrorCount 1 and ExportedItemsCount 50.
 */
using System.Collections.Generic;

namespace EPiServer.Commerce.ODP.Internal.Models
{
    public class ExportResult
    {
        public int ErrorCount;
        public List<string> ItemsWithErrors = new List<string>();
        public int ExportedItemsCount;

        public void Refresh(int errorCount, int exportedItems = 0, List<string> itemWithErrors = null)
        {
            ErrorCount += errorCount;
            ExportedItemsCount += exportedItems;
            if (itemWithErrors != null)
            {
                ItemsWithErrors.AddRange(itemWithErrors);
            }
        }
    }
}
