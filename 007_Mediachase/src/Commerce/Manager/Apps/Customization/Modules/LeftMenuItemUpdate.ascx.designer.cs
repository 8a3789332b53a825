namespace Mediachase.Commerce.Manager.Apps.Customization.Modules
{
	public partial class LeftMenuItemUpdate
	{
		protected System.Web.UI.WebControls.Literal Literal2;
		protected System.Web.UI.WebControls.TextBox ItemText;
		protected System.Web.UI.WebControls.RequiredFieldValidator ItemTextRequiredValidator;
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
		protected Mediachase.BusinessFoundation.IMButton SaveButton;
		protected Mediachase.BusinessFoundation.IMButton CancelButton;
	}
}
