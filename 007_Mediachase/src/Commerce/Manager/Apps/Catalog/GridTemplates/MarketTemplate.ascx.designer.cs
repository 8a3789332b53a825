namespace Mediachase.Commerce.Manager.Apps.Catalog.GridTemplates
{
    public partial class MarketTemplate
    {
        protected global::System.Web.UI.WebControls.Label MarketLabel;
    }
}
