namespace Mediachase.Commerce.Manager.Apps.Order.GridTemplates
{
    public partial class PaymentAmountTemplate
    {
        protected global::System.Web.UI.WebControls.Label lblPaymentAmount;
    }
}
