namespace Mediachase.UI.Web.Apps.MetaUIEntity.Primitives
{
    public partial class Float_Filter
    {
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl container;
        protected global::System.Web.UI.WebControls.TextBox tbText1;
        protected global::System.Web.UI.WebControls.Label lblText;
        protected global::System.Web.UI.WebControls.Label lblError;
    }
}
