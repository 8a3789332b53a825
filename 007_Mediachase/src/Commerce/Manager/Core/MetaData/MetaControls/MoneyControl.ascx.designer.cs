namespace Mediachase.Commerce.Manager.Core.MetaData.MetaControls
{
	public partial class MoneyControl
	{
		protected global::System.Web.UI.WebControls.Label MetaLabelCtrl;

		protected global::System.Web.UI.WebControls.TextBox MetaValueCtrl;

		protected global::System.Web.UI.WebControls.RangeValidator RangeValidator1;

		protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;

		protected global::System.Web.UI.WebControls.CompareValidator CompareValidator1;

		protected global::System.Web.UI.WebControls.Label MetaDescriptionCtrl;
	}
}
