namespace Mediachase.Commerce.Manager.Apps.Order.GridTemplates
{
    public partial class OrderCustomerTemplate
    {
        protected global::System.Web.UI.WebControls.Label NameLabel;
    }
}
