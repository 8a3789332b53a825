namespace Mediachase.Commerce.Manager.Core.Controls
{
	public partial class BooleanEditControl
	{
		protected global::System.Web.UI.WebControls.RadioButtonList MySelectList;
	}
}
