namespace Mediachase.Commerce.Manager.Apps.Order.GridTemplates
{
    public partial class OrderLinkFromPaymentPlan
    {
        protected global::System.Web.UI.WebControls.HyperLink HyperLink1;
    }
}
