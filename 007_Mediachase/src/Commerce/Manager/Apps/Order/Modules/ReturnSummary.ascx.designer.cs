namespace Mediachase.Commerce.Manager.Apps.Order.Modules
{
	public partial class ReturnSummary
	{
		protected global::System.Web.UI.WebControls.Label InfoLabel;

		protected global::System.Web.UI.WebControls.Label ReturnIdLabel;

		protected global::System.Web.UI.WebControls.Label OrderIdLabel;

		protected global::System.Web.UI.WebControls.Label CustomerLabel;

		protected global::System.Web.UI.WebControls.DataGrid MainGrid;

		protected global::System.Web.UI.WebControls.TextBox CommentsText;

		protected global::System.Web.UI.WebControls.Button SaveButton;

		protected global::System.Web.UI.WebControls.Button CancelButton;
	}
}
