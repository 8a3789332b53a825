namespace Mediachase.Commerce.Manager.Apps.Order.GridTemplates
{
    public partial class LineItemDiscountTemplate
    {
        protected global::System.Web.UI.WebControls.Label label1;
    }
}
