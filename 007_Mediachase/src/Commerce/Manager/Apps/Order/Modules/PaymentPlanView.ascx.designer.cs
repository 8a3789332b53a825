namespace Mediachase.Commerce.Manager.Apps.Order.Modules
{
    public partial class PaymentPlanView
    {
        protected global::Mediachase.Commerce.Manager.Apps.Common.Design.BlockHeaderLight bhl;

        protected global::System.Web.UI.WebControls.Label lblStatusText;

        protected global::System.Web.UI.WebControls.Label lblStatus;

        protected global::System.Web.UI.WebControls.Label lblCurrencyText;

        protected global::System.Web.UI.WebControls.Label lblCurrency;

        protected global::System.Web.UI.WebControls.Label Label1;

        protected global::System.Web.UI.WebControls.Label lblCustomer;
    }
}
