namespace Mediachase.Commerce.Manager.Apps.Order.Modules
{
	public partial class OrderSelectCustomerSite
	{
		protected global::System.Web.UI.HtmlControls.HtmlGenericControl mainDiv;
		protected global::System.Web.UI.HtmlControls.HtmlTable MainOrderInfoTable;
		protected global::System.Web.UI.WebControls.Literal Literal1;
		protected global::System.Web.UI.WebControls.Literal Literal2;
		protected global::Mediachase.Ibn.Web.UI.MetaUIEntity.Modules.EntityDropDown refObjects;
		protected global::System.Web.UI.WebControls.Label lblCustomer;
		protected global::System.Web.UI.WebControls.CustomValidator ctrlValidator;
	}
}
