namespace Mediachase.Commerce.Manager.Apps.Order.GridTemplates
{
    public partial class PlacedPriceTemplate
    {
        protected global::System.Web.UI.WebControls.Label lblPlacedPrice;
    }
}
