/*
 * Pairs an inventory response with the inventory changes produced alongside it.
 */
using System.Collections.Generic;

namespace Mediachase.Commerce.InventoryService.BusinessLogic
{
    public class ProcessorResult
    {
        public InventoryResponse Response { get; set; }
        public IEnumerable<InventoryChange> Changes { get; set; }
    }
}
