/*
 * Declares a contract for a return against a purchase order. It computes the money total of the
 * return form and lists the promotions the return invalidates. Both methods take a flag for
 * whether the return form is being completed. Marked obsolete.
 */
using EPiServer.Commerce.Marketing;
using Mediachase.Commerce;
using System;
using System.Collections.Generic;

namespace EPiServer.Commerce.Order
{
    [Obsolete("This interface is no longer used, use IReturnOrderFormCalculator to get total of return order form instead. Will remain at least until May 2019.")]
    public interface IReturnPurchaseOrderCalculator
    {
        Money CalculateReturnTotal(IPurchaseOrder purchaseOrder, IReturnOrderForm returnOrderForm, bool isCompletingReturnForm);

        IEnumerable<PromotionInformation> GetInvalidatedPromotions(IPurchaseOrder purchaseOrder, IReturnOrderForm returnOrderForm, bool isCompletingReturnForm);
    }
}
