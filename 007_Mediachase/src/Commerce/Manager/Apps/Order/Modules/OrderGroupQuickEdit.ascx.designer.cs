namespace Mediachase.Commerce.Manager.Apps.Order.Modules
{
	public partial class OrderGroupQuickEdit
	{
		protected global::System.Web.UI.WebControls.Label lblErrorInfo;
		protected global::System.Web.UI.WebControls.Label Label7;
		protected global::System.Web.UI.WebControls.DropDownList ddOrderCurrencyList;
		protected global::Mediachase.BusinessFoundation.IMButton btnSave;
		protected global::Mediachase.BusinessFoundation.IMButton btnCancel;
	}
}
