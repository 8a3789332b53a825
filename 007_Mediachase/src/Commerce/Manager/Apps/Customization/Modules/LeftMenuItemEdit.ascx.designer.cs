namespace Mediachase.Commerce.Manager.Apps.Customization.Modules
{
	public partial class LeftMenuItemEdit
	{
		protected System.Web.UI.WebControls.Literal Literal2;
		protected System.Web.UI.WebControls.TextBox ItemText;
		protected System.Web.UI.WebControls.RequiredFieldValidator ItemTextRequiredValidator;
		protected System.Web.UI.HtmlControls.HtmlTableRow ItemUrlRow;
		protected System.Web.UI.WebControls.Literal ItemUrlLiteral;
		protected System.Web.UI.WebControls.TextBox ItemUrl;
		protected System.Web.UI.WebControls.Literal Literal3;
		protected System.Web.UI.WebControls.TextBox ItemOrder;
		protected System.Web.UI.WebControls.RequiredFieldValidator ItemOrderRequiredValidator;
		protected System.Web.UI.WebControls.RangeValidator ItemOrderRangeValidator;
		protected System.Web.UI.WebControls.Literal Literal6;
		protected System.Web.UI.WebControls.TextBox ItemPermissions;
		protected System.Web.UI.WebControls.Literal Literal5;
		protected Mediachase.FileUploader.Web.UI.McHtmlInputFile fAssetFile;
		protected System.Web.UI.HtmlControls.HtmlImage imgPhoto;
		protected System.Web.UI.WebControls.LinkButton DeleteButton;
		protected System.Web.UI.WebControls.Button SaveButton;
		protected System.Web.UI.WebControls.Button CancelButton;
	}
}
