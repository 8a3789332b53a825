/*
 * Declares a paged cart search contract that filters by an optional creation-date range and a
 * market identifier, returning a total count through an out parameter.
 */
using EPiServer.Commerce.Order;
using System;
using System.Collections.Generic;

namespace Mediachase.Commerce.Orders.Internal
{
    public interface ICartSearch
    {
        IEnumerable<ICart> FindCarts(DateTime? createdFrom, DateTime? createdTo, string marketId, int startingRecord, int recordsToRetrieve, out int totalRecords);
    }
}
