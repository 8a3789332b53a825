using Mediachase.Commerce.Workflow.Activities.OrderGroupActivities;

namespace Mediachase.Commerce.Workflow.Activities
{
    /// <summary>Calculates the order group's totals; the checkout workflow's name for updating them.</summary>
    public class CalculateTotalsActivity : UpdateTotalsVNextActivity
    {
    }
}
