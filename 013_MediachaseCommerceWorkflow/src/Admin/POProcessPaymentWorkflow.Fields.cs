using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Workflow.Activities.Cart;

namespace Mediachase.Commerce.Workflow.Admin
{
    /// <summary>
    /// The fields of the purchase-order payment workflow that its two other parts use: the order group and the
    /// activities that the designer part creates.
    /// </summary>
    public partial class POProcessPaymentWorkflow
    {
        private OrderGroup _OrderGroup;

        private CalculateTotalsActivity calculateTotalsActivity1;

        private CalculateTaxActivity calculateTaxActivity1;

        private CalculateTotalsActivity calculateTotalsActivity2;
    }
}
