namespace Mediachase.Commerce.Manager.Apps.Order.Modules
{
	public partial class OrderPaymentCreate
	{
		protected global::System.Web.UI.WebControls.Label lblErrorInfo;
		protected PaymentMethodSelectControl PaymentMethodSelectControl1;
		protected global::Mediachase.BusinessFoundation.IMButton btnSave;
		protected global::Mediachase.BusinessFoundation.IMButton btnCancel;
	}
}
