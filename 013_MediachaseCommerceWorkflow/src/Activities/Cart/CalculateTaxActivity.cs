using System.Workflow.ComponentModel;
using EPiServer.Commerce.Order;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Orders;

namespace Mediachase.Commerce.Workflow.Activities.Cart
{
    /// <summary>Calculates the sales and shipping tax of each order form and of the order group.</summary>
    public class CalculateTaxActivity : OrderGroupActivityBase
    {
        protected override ActivityExecutionStatus Execute(ActivityExecutionContext executionContext)
        {
            var totals = ServiceLocator.Current.GetInstance<IOrderGroupCalculator>().GetOrderGroupTotals(OrderGroup);
            foreach (OrderForm form in OrderGroup.OrderForms)
            {
                form.TaxTotal = totals[form].TaxTotal.Amount;
            }

            OrderGroup.TaxTotal = totals.TaxTotal.Amount;
            return ActivityExecutionStatus.Closed;
        }
    }
}
