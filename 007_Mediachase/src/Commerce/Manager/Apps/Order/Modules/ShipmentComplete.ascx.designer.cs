namespace Mediachase.Commerce.Manager.Apps.Order.Modules
{
	public partial class ShipmentComplete
	{
		protected global::System.Web.UI.WebControls.Label InfoLabel;

		protected global::System.Web.UI.HtmlControls.HtmlTable InfoTable;

		protected global::System.Web.UI.WebControls.Label Label1;

		protected global::System.Web.UI.WebControls.Label ShipmentIdLabel;

		protected global::System.Web.UI.WebControls.Label Label2;

		protected global::System.Web.UI.WebControls.Label CustomerLabel;

		protected global::System.Web.UI.WebControls.Label Label3;

		protected global::System.Web.UI.WebControls.Literal AddressLabel;

		protected global::System.Web.UI.WebControls.Label Label4;

		protected global::System.Web.UI.WebControls.Label MethodLabel;

		protected global::System.Web.UI.WebControls.Label Label5;

		protected global::System.Web.UI.WebControls.TextBox TrackingNumber;

		protected global::System.Web.UI.WebControls.RequiredFieldValidator TrackingNumberValidator;
	}
}
