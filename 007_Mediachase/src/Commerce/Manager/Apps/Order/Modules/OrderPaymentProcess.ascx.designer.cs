namespace Mediachase.Commerce.Manager.Apps.Order.Modules
{
	public partial class OrderPaymentProcess
	{
		protected global::System.Web.UI.WebControls.Label lblErrorInfo;
		protected global::Mediachase.Commerce.Manager.Apps.Order.Modules.PaymentTransactionTypeControl TransactionTypeControl1;
		protected global::Mediachase.Commerce.Manager.Apps.Order.Modules.PaymentMethodSelectControl PaymentMethodSelectControl1;
		protected global::Mediachase.BusinessFoundation.IMButton btnSave;
		protected global::Mediachase.BusinessFoundation.IMButton btnCancel;
	}
}
