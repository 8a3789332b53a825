namespace Mediachase.Commerce.Manager.Apps.Order.Modules
{
	public partial class OrderLineItemChangeState
	{
		protected global::System.Web.UI.WebControls.DropDownList ddStates;
		protected global::Mediachase.BusinessFoundation.IMButton btnSave;
		protected global::Mediachase.BusinessFoundation.IMButton btnCancel;
	}
}
