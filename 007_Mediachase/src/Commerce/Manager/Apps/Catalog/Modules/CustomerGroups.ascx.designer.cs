namespace Mediachase.Commerce.Manager.Apps.Catalog.Modules
{
    public partial class CustomerGroups
    {
        protected global::System.Web.UI.WebControls.DropDownList CustomerGroupList;
    }
}
