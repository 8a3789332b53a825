namespace Mediachase.Commerce.Manager.Apps.Order.GridTemplates
{
    public partial class LineItemTotalTemplate
    {
        protected global::System.Web.UI.WebControls.Label label1;
    }
}
