namespace Mediachase.Commerce.Manager.Apps.Order.GridTemplates
{
    public partial class OrderTotalAmountTemplate
    {
        protected global::System.Web.UI.WebControls.Label lblOrderTotalAmount;
    }
}
