namespace Mediachase.Ibn.Web.UI.MetaDataBase.Primitives
{
	public partial class BackReference_Manage
	{
		protected global::System.Web.UI.WebControls.Literal Literal1;

		protected global::System.Web.UI.WebControls.DropDownList ddlClass;
	}
}
