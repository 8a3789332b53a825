/*
 * Gives the advert control's markup three XHTML properties of the current page: FirstAdvertise,
 * SecondAdvertise and ThirdAdvertise. Each read fetches the property from the page again.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using EPiServer.Business.Commerce.Welvoria.Extensions;
using EPiServer.Core;

namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable
{
    public class WineDetailAdvertises : ControlBase
    {
        protected string FirstAdvertise
        {
            get
            {
                return CurrentPage.GetXhtmlProperty("FirstAdvertise");
            }
        }
        protected string SecondAdvertise
        {
            get
            {
                return CurrentPage.GetXhtmlProperty("SecondAdvertise");
            }
        }
        protected string ThirdAdvertise
        {
            get
            {
                return CurrentPage.GetXhtmlProperty("ThirdAdvertise");
            }
        }
    }
}
