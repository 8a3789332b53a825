namespace Mediachase.Commerce.Workflow.Activities.Cart
{
    /// <summary>Calculates the order group's totals; the purchase-order workflow's name for it.</summary>
    public class CalculateTotalsActivity : Activities.CalculateTotalsActivity
    {
    }
}
