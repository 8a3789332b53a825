/*
 * Shows the footer logo from the current page, or the start page's logo when the current page has
 * none.
 */
namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Static
{
    using System;
    using EPiServer.SpecializedProperties;

    /// <summary>
    /// Represents a footer logo.
    /// </summary>
    public class FooterLogo : ControlBase
    {
        protected EPiServer.Web.WebControls.Property FooterLogoImage;

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The swap runs after base.OnLoad and only when the current page value is null, so a
            // page-level logo is kept.
            if (CurrentPage["FooterLogoImage"] == null)
            {
                this.FooterLogoImage.InnerProperty = StartPageData.Property["FooterLogoImage"];
            }
        }
    }
}
