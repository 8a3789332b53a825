namespace Mediachase.UI.Web.Apps.MetaUIEntity.Primitives
{
    public partial class Duration_Filter__In
    {
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl container;
        protected global::System.Web.UI.HtmlControls.HtmlTextArea taText;
        protected global::System.Web.UI.WebControls.ImageButton imgOk;
        protected global::System.Web.UI.WebControls.Label lblText;
        protected global::System.Web.UI.WebControls.Label lblError;
    }
}
