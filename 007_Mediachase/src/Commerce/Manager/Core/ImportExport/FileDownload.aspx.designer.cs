namespace Mediachase.Commerce.Manager.Core.ImportExport
{
    public partial class FileDownload
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.WebControls.Literal Literal1;

        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;
    }
}
