namespace Mediachase.Commerce.Manager.Apps.Order.GridTemplates
{
    public partial class CatalogTemplate
    {
        protected global::System.Web.UI.WebControls.Literal CatalogLiteral;
    }
}
