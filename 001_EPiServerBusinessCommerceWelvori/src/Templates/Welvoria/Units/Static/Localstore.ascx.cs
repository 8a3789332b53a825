/*
 * Shows a local store block with a localized title, and content taken from the current page or
 * from the start page when the current page has none.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using EPiServer.Core;
using EPiServer.SpecializedProperties;
using EPiServer.Web.WebControls;

namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Static
{
    public class LocalStore : ControlBase
    {
        private const string Content = "LocalStoreContent";

        protected EPiServer.Web.WebControls.Property LocalStoreContent;

        protected string LocalStoreTitle
        {
            get { return LocalizationService.GetString(@"/Welvoria/Home/LocalStore/Title"); }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The value is looked up by the constant name; only when it is null does the control's
            // inner property point at the start page's property.
            if (CurrentPage[Content] == null)
            {
                LocalStoreContent.InnerProperty = StartPageData.Property[Content];
            }
        }
    }
}
