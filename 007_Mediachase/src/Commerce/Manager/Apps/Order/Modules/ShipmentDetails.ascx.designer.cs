namespace Mediachase.Commerce.Manager.Apps.Order.Modules
{
	public partial class ShipmentDetails
	{
		protected global::Mediachase.Commerce.Manager.Apps.Customer.Modules.CalretecListViewControlWithoutDockTop MyListView;

		protected global::Mediachase.Commerce.Manager.Apps.Common.Design.BlockHeaderLight BlockHeaderLight1;

		protected global::System.Web.UI.WebControls.Label Label4;

		protected global::System.Web.UI.WebControls.Literal lblShipAddress;

		protected global::System.Web.UI.WebControls.Label Label1;

		protected global::System.Web.UI.WebControls.Label lblShipMethod;
	}
}
