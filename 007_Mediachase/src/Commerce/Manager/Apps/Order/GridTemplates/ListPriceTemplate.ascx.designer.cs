namespace Mediachase.Commerce.Manager.Apps.Order.GridTemplates
{
    public partial class ListPriceTemplate
    {
        protected global::System.Web.UI.WebControls.Literal ListPriceLiteral;
    }
}
