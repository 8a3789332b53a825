/*
 * Shows the site logo, using the start page's logo property when the current page has no value.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using EPiServer.SpecializedProperties;

namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Static
{
    public class Logo : ControlBase
    {
        protected EPiServer.Web.WebControls.Property LogoImage;

        protected void Page_Load(object sender, EventArgs e)
        {
            // This check runs in Page_Load, so the swap is decided again on every request,
            // postbacks included.
            if (CurrentPage["LogoUrl"] == null)
            {
                LogoImage.InnerProperty = StartPageData.Property["LogoUrl"];
            }
        }
    }
}
