namespace Mediachase.Commerce.Manager.Core.MetaData.MetaControls
{
	public partial class LongHtmlStringControl
	{
		protected global::System.Web.UI.WebControls.Label MetaLabelCtrl;

		protected global::Mediachase.Commerce.Manager.Core.Controls.HtmlEditControl MetaValueCtrl;

		protected global::System.Web.UI.WebControls.Label MetaDescriptionCtrl;
	}
}
