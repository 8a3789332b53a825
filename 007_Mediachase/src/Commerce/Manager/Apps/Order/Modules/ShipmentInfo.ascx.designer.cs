namespace Mediachase.Commerce.Manager.Apps.Order.Modules
{
	public partial class ShipmentInfo
	{
		protected global::System.Web.UI.WebControls.Label lblShipmentName;
	}
}
