namespace EPiServer.Business.Commerce.UI.Edit.CatalogNodeBrowser
{
    public partial class CatalogNodeBrowser
    {
        protected global::System.Web.UI.ScriptManager scripManager;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl errorDiv;

        protected global::System.Web.UI.UpdateProgress updateProgress;

        protected global::System.Web.UI.UpdatePanel updatePanel;

        protected global::System.Web.UI.WebControls.TreeView catalogTree;

        protected global::System.Web.UI.WebControls.HiddenField nameField;

        protected global::System.Web.UI.WebControls.HiddenField codeField;

        protected global::EPiServer.UI.WebControls.ToolButton saveChanges;

        protected global::EPiServer.UI.WebControls.ToolButton nothingButton;

        protected global::EPiServer.UI.WebControls.ToolButton cancelButton;
    }
}
