namespace Mediachase.Commerce.Manager.Order.Tabs
{
    public partial class TaxExportTab
    {
        protected global::System.Web.UI.WebControls.Literal Literal1;

        protected global::System.Web.UI.WebControls.Literal Literal2;

        protected global::System.Web.UI.UpdatePanel MainPanel;

        protected global::System.Web.UI.WebControls.Button btnExport;

        protected global::System.Web.UI.WebControls.Label lblFilesListHeader;

        protected global::System.Web.UI.UpdatePanel FilesPanel;

        protected global::Mediachase.Commerce.Manager.Core.Controls.FileListControl FilesControl;

        protected global::Mediachase.Commerce.Manager.Apps.Core.Controls.ProgressControl ProgressControl1;
    }
}
