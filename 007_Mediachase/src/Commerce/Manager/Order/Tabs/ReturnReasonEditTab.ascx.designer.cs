namespace Mediachase.Commerce.Manager.Order.Tabs
{
	public partial class ReturnReasonEditTab
	{
		protected global::System.Web.UI.WebControls.Label Label1;
		protected global::System.Web.UI.WebControls.TextBox tbReturnReason;
		protected global::System.Web.UI.WebControls.RequiredFieldValidator rfvReturnReason;
		protected global::System.Web.UI.WebControls.CustomValidator ReturnReasonCheckCustomValidator;
		protected global::System.Web.UI.WebControls.RegularExpressionValidator ReasonNameValidator;
		protected global::System.Web.UI.WebControls.Label Label11;
		protected global::System.Web.UI.WebControls.TextBox SortOrder;
		protected global::System.Web.UI.WebControls.RequiredFieldValidator SortOrderRequiredValidator;
		protected global::System.Web.UI.WebControls.RangeValidator SortOrderRangeValidator;
		protected global::System.Web.UI.WebControls.Label Label5;
		protected global::Mediachase.Commerce.Manager.Core.Controls.BooleanEditControl IsVisible;
	}
}
