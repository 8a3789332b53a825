namespace Mediachase.Commerce.Manager.Apps.Order.Modules
{
	public partial class OrderNoteEdit
	{
		protected global::System.Web.UI.WebControls.Label lblErrorInfo;
		protected global::System.Web.UI.UpdatePanel MainContentPanel;
		protected global::System.Web.UI.WebControls.Label Label1;
		protected global::System.Web.UI.WebControls.TextBox tbNoteTitle;
		protected global::System.Web.UI.WebControls.RequiredFieldValidator NoteTitleRequired;
		protected global::System.Web.UI.WebControls.Label Label2;
		protected global::System.Web.UI.WebControls.TextBox tbNoteText;
		protected global::System.Web.UI.HtmlControls.HtmlTableRow CreatorRow;
		protected global::System.Web.UI.WebControls.Label Label7;
		protected global::System.Web.UI.WebControls.Label CreatedByLabel;
		protected global::System.Web.UI.HtmlControls.HtmlTableRow CreateDateRow;
		protected global::System.Web.UI.WebControls.Label Label8;
		protected global::System.Web.UI.WebControls.Label CreateDateLabel;
	}
}
