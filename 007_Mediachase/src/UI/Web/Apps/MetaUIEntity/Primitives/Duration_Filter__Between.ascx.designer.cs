namespace Mediachase.UI.Web.Apps.MetaUIEntity.Primitives
{
    public partial class Duration_Filter__Between
    {
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl container;
        protected global::System.Web.UI.WebControls.TextBox tbText1;
        protected global::System.Web.UI.WebControls.TextBox tbText2;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl textContainer;
        protected global::System.Web.UI.WebControls.Label lblText;
        protected global::System.Web.UI.WebControls.Label lblAnd;
        protected global::System.Web.UI.WebControls.Label lblText2;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator1;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator2;
    }
}
