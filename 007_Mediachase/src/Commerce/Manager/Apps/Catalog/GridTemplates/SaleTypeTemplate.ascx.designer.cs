namespace Mediachase.Commerce.Manager.Apps.Catalog.GridTemplates
{
    public partial class SaleTypeTemplate
    {
        protected global::System.Web.UI.WebControls.Label SaleTypeLabel;
    }
}
