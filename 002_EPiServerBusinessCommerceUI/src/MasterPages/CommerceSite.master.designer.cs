namespace EPiServer.Business.Commerce.UI.MasterPages
{
    public partial class CommerceSite
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.WebControls.PlaceHolder cssLinkRegion;

        protected global::System.Web.UI.WebControls.PlaceHolder clientScripts;

        protected global::System.Web.UI.WebControls.PlaceHolder shellScripts;

        protected global::System.Web.UI.WebControls.ContentPlaceHolder HeaderContent;

        protected global::System.Web.UI.WebControls.ContentPlaceHolder NavigationContent;

        protected global::System.Web.UI.WebControls.ContentPlaceHolder MainContent;
    }
}
