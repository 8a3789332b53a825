namespace Mediachase.Commerce.Manager.Apps.Catalog.Tabs
{
    public partial class WarehouseInventoryEditTab
    {
        protected global::System.Web.UI.UpdatePanel WarehouseUpdatePanel;

        protected global::System.Web.UI.WebControls.Label Label1;

        protected global::System.Web.UI.WebControls.DropDownList WarehouseList;

        protected global::System.Web.UI.WebControls.Label Label3;

        protected global::System.Web.UI.WebControls.TextBox InStockQty;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator InStockRequired;

        protected global::System.Web.UI.WebControls.RangeValidator InStockRange;

        protected global::System.Web.UI.WebControls.Label Label2;

        protected global::System.Web.UI.WebControls.TextBox ReservedQty;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator ReservedQtyRequired;

        protected global::System.Web.UI.WebControls.RangeValidator ReservedQtyRange;

        protected global::System.Web.UI.WebControls.CompareValidator ReservedQtyValidator;

        protected global::System.Web.UI.WebControls.Label Label4;

        protected global::System.Web.UI.WebControls.TextBox ReorderMinQty;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator ReorderMinQtyRequired;

        protected global::System.Web.UI.WebControls.RangeValidator ReorderMinQtyRange;

        protected global::System.Web.UI.WebControls.Label Label6;

        protected global::System.Web.UI.WebControls.TextBox PreorderQty;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator PreorderQtyRequired;

        protected global::System.Web.UI.WebControls.RangeValidator PreorderQtyRange;

        protected global::System.Web.UI.WebControls.Label Label7;

        protected global::Mediachase.Commerce.Manager.Core.Controls.CalendarDatePicker PreorderAvail;

        protected global::System.Web.UI.WebControls.Label Label9;

        protected global::System.Web.UI.WebControls.TextBox BackorderQty;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator BackorderQtyRequired;

        protected global::System.Web.UI.WebControls.RangeValidator BackorderQtyRange;

        protected global::System.Web.UI.WebControls.Label Label11;

        protected global::Mediachase.Commerce.Manager.Core.Controls.CalendarDatePicker BackorderAvail;

        protected global::System.Web.UI.WebControls.Label Label10;

        protected global::System.Web.UI.WebControls.DropDownList InventoryStatusList;
    }
}
