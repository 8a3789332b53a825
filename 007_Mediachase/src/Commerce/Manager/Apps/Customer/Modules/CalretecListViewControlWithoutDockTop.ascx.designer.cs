namespace Mediachase.Commerce.Manager.Apps.Customer.Modules
{
	public partial class CalretecListViewControlWithoutDockTop
	{
		protected global::System.Web.UI.UpdatePanel panelToolbar;
		protected global::System.Web.UI.HtmlControls.HtmlTable topTable;
		protected global::Mediachase.Commerce.Manager.Core.Controls.MetaToolbar MetaToolbar1;
		protected global::System.Web.UI.UpdateProgress UpdateProgress1;
		protected global::System.Web.UI.UpdatePanel panelMainListView;
		protected global::Mediachase.Web.Console.Controls.CalretecListView MainListView;
		protected global::Mediachase.BusinessFoundation.GridViewHeaderExtender gvHeaderExtender;
		protected global::System.Web.UI.HtmlControls.HtmlTable emptyTable;
	}
}
