namespace Mediachase.Commerce.Manager.Apps.Customization.Modules
{
	public partial class Publish
	{
		protected Mediachase.BusinessFoundation.JsTreePanel MenuTree;
		protected System.Web.UI.WebControls.Literal Literal1;
		protected System.Web.UI.WebControls.Label SelectedItemLabel;
		protected System.Web.UI.WebControls.Literal Literal2;
		protected System.Web.UI.WebControls.TextBox ItemText;
		protected System.Web.UI.WebControls.RequiredFieldValidator ItemTextRequiredValidator;
		protected System.Web.UI.WebControls.Literal Literal3;
		protected System.Web.UI.WebControls.TextBox ItemOrder;
		protected System.Web.UI.WebControls.RequiredFieldValidator ItemOrderRequiredValidator;
		protected System.Web.UI.WebControls.RangeValidator ItemOrderRangeValidator;
		protected System.Web.UI.WebControls.Literal Literal4;
		protected System.Web.UI.WebControls.TextBox ClientScript;
		protected System.Web.UI.WebControls.RequiredFieldValidator ClientScriptRequiredFieldValidator;
		protected System.Web.UI.WebControls.Literal Literal6;
		protected System.Web.UI.WebControls.TextBox ItemPermissions;
		protected System.Web.UI.WebControls.Literal Literal5;
		protected Mediachase.FileUploader.Web.UI.McHtmlInputFile fAssetFile;
		protected Mediachase.BusinessFoundation.IMButton PublishButton;
		protected Mediachase.BusinessFoundation.IMButton CloseButton;
		protected System.Web.UI.WebControls.HiddenField NodeIdField;
	}
}
