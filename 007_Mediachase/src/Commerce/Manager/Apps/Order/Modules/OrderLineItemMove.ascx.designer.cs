namespace Mediachase.Commerce.Manager.Apps.Order.Modules
{
    public partial class OrderLineItemMove
    {
        protected global::System.Web.UI.WebControls.Label lblErrorInfo;

        protected global::System.Web.UI.WebControls.Panel FormPanel;

        protected global::System.Web.UI.UpdatePanel MainContentPanel;

        protected global::System.Web.UI.WebControls.Label Label7;

        protected global::System.Web.UI.WebControls.TextBox tbQuantityToMove;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator QuantityToMoveRequired;

        protected global::System.Web.UI.WebControls.RangeValidator QuantityToMoveRangeValidator;

        protected global::System.Web.UI.WebControls.RadioButton rbExistingShipment;

        protected global::System.Web.UI.WebControls.DropDownList ddlShipments;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator ShipmentRequiredValidator;

        protected global::System.Web.UI.WebControls.RadioButton rbNewShipment;

        protected global::System.Web.UI.WebControls.Label Label1;

        protected global::System.Web.UI.HtmlControls.HtmlTableRow NewShippingRow;

        protected global::System.Web.UI.HtmlControls.HtmlTable tblNewShippingDetails;

        protected global::System.Web.UI.WebControls.Label lblAddress;

        protected global::System.Web.UI.WebControls.HiddenField hfSelectedShippingAddress;

        protected global::System.Web.UI.WebControls.DropDownList ddlNewShippingAddress;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator NewAddressRequiredValidator;

        protected global::System.Web.UI.WebControls.Label lblShippingMethod;

        protected global::System.Web.UI.WebControls.DropDownList ddlNewShippingMethod;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator ShippingMethodRequiredValidator;

        protected global::System.Web.UI.WebControls.CheckBox chkboxChargeForFromShipmentChange;

        protected global::System.Web.UI.WebControls.Label lblChargeForFromShipment;

        protected global::System.Web.UI.WebControls.CheckBox chkboxChargeForToShipmentChange;

        protected global::System.Web.UI.WebControls.Label lblChargeForToShipment;
    }
}
