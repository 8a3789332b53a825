/*
 * Renders a standard page whose heading is the page's Heading property when that holds a string,
 * and the page name otherwise, such as when Heading is unset.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls.WebParts;
using EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.PageTypes;

namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Pages
{
    public class Standard : PageBase<StandardPage>
    {
        #region Properties
        protected string Heading
        {
            get { return CurrentPage["Heading"] as string ?? CurrentPage.PageName; }
        }
        #endregion
    }
}
