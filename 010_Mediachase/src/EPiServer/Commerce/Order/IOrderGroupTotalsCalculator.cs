/*
 * Declares a contract that computes totals for an order group and writes given totals back onto
 * the group. The interface is marked obsolete, so the compiler warns wherever it is used.
 */
using System;

namespace EPiServer.Commerce.Order
{
    [Obsolete("This interface is no longer used. The GetTotals method is superseded by IOrderGroupCalculator.GetOrderGroupTotal. There is no replacement for the UpdateProperties method. Will remain at least until May 2019.")]
    public interface IOrderGroupTotalsCalculator
    {
        OrderGroupTotals GetTotals(IOrderGroup orderGroup);

        void UpdateProperties(IOrderGroup orderGroup, OrderGroupTotals orderGroupTotals);
    }
}
