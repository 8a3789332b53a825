namespace Mediachase.Commerce.Manager.Apps.Order.GridTemplates
{
    public partial class DiscountNamesTemplate
    {
        protected global::System.Web.UI.WebControls.Label lblDiscountNames;
    }
}
