namespace Mediachase.Commerce.Manager.Apps.Order.GridTemplates
{
    public partial class ReturnFormLineItemDiscountTemplate
    {
        protected global::System.Web.UI.WebControls.Label label1;
    }
}
