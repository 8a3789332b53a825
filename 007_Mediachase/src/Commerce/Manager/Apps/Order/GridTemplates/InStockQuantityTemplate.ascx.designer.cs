namespace Mediachase.Commerce.Manager.Apps.Order.GridTemplates
{
    public partial class InStockQuantityTemplate
    {
        protected global::System.Web.UI.WebControls.Literal InStockQuantityLiteral;
    }
}
