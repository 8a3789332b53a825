namespace EPiServer.Business.Commerce.UI.MasterPages
{
    public partial class CommerceAdminUI
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlTitle Title1;
    }
}
