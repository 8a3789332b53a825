namespace Mediachase.Commerce.Manager.Apps.Order.Modules
{
	public partial class ShipmentCompleteAny
	{
		protected global::System.Web.UI.WebControls.ListView Shipments;

		protected global::System.Web.UI.WebControls.Label ValidationText;

		protected global::System.Web.UI.WebControls.Button btnSave;

		protected global::System.Web.UI.WebControls.Button btnCancel;
	}
}
