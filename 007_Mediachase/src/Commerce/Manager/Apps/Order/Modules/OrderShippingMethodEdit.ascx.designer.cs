namespace Mediachase.Commerce.Manager.Apps.Order.Modules
{
	public partial class OrderShippingMethodEdit
	{
		protected global::System.Web.UI.WebControls.Label lblErrorInfo;
		protected global::System.Web.UI.WebControls.Panel FormPanel;
		protected global::System.Web.UI.WebControls.Label Label5;
		protected global::System.Web.UI.WebControls.DropDownList ddlShippingMethods;
		protected global::System.Web.UI.WebControls.RequiredFieldValidator ShippingMethodRequiredValidator;
	}
}
