namespace Mediachase.Commerce.Manager.Apps.Order
{
    public partial class ShipmentList
    {
        protected global::Mediachase.BusinessFoundation.McDock DockLeft;
        protected global::Mediachase.BusinessFoundation.McDock DockRight;
        protected global::Mediachase.BusinessFoundation.McDock DockTop;
        protected global::System.Web.UI.WebControls.Label WarehouseLabel;
        protected global::System.Web.UI.WebControls.DropDownList Warehouse;
        protected global::Mediachase.BusinessFoundation.McDock DockBottom;
        protected global::System.Web.UI.WebControls.ObjectDataSource ObjectDataSource1;
        protected global::Mediachase.Commerce.Manager.Core.Controls.CalretecListViewControl MyListView;
    }
}
