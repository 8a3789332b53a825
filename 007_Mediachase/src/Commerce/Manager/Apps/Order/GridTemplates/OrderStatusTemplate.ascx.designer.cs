namespace Mediachase.Commerce.Manager.Apps.Order.GridTemplates
{
    public partial class OrderStatusTemplate
    {
        protected global::System.Web.UI.WebControls.Label label1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divAdditionalStatus;
        protected global::System.Web.UI.WebControls.Label label2;
    }
}
