namespace Mediachase.Commerce.Manager.Apps.Order.Modules
{
    public partial class ShippingInformation
    {
        protected global::Mediachase.Commerce.Manager.Apps.Common.Design.BlockHeaderLight bhl;
        protected global::System.Web.UI.WebControls.Label Label4;
        protected global::System.Web.UI.WebControls.Literal lblShipAddress;
        protected global::System.Web.UI.WebControls.Button btnEditAddress;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.Label lblShipMethod;
        protected global::System.Web.UI.WebControls.Button btnEditShippingMethod;
        protected global::System.Web.UI.WebControls.Label Label2;
        protected global::System.Web.UI.WebControls.Label lblShipWarehouse;
    }
}
