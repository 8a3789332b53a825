namespace Mediachase.Commerce.Manager.Apps.Order.Modules
{
    public partial class PaymentMethodSelectControl
    {
        protected global::System.Web.UI.WebControls.Panel pnlAmount;

        protected global::System.Web.UI.WebControls.Label Label1;

        protected global::System.Web.UI.WebControls.TextBox tbAmount;

        protected global::System.Web.UI.WebControls.RangeValidator RangeValidator1;

        protected global::System.Web.UI.WebControls.Label Label2;

        protected global::System.Web.UI.WebControls.DropDownList PaymentMethodList;

        protected global::System.Web.UI.WebControls.PlaceHolder MetaPlaceHolder;

        protected global::Mediachase.Commerce.Manager.Core.MetaData.PaymentSelectEditTab MetaDataTab;
    }
}
