namespace Mediachase.Commerce.Manager.Apps.Catalog.GridTemplates
{
    public partial class CurrencyTemplate
    {
        protected global::System.Web.UI.WebControls.Label CurrencyLabel;
    }
}
