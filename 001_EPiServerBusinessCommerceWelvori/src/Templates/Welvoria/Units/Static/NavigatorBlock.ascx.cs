/*
 * Builds the footer on load: each child of a footer container page becomes one FooterPageList
 * control, and a FooterExternalPageList is appended after them.
 */
using System;
using EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable;
using EPiServer.Core;
using EPiServer.DataAbstraction;
using EPiServer.Web.WebControls;
using System.Web.UI.HtmlControls;

namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Static
{
    public class NavigatorBlock : ControlBase
    {
        private const string FooterContainerPageProperty = "FooterContainerPageLink";
        private const string FooterContainerPageExternalProperty = "FooterContainerPageExternalLink";
		protected HtmlGenericControl FooterContainer;

        protected void Page_Load(object sender, EventArgs e)
        {
            // The current page's FooterContainerPageLink wins; the start page's value is used only
            // when the current one is missing or is not a PageReference.
            var footerContainerPageRef = CurrentPage[FooterContainerPageProperty] as PageReference ?? StartPageData[FooterContainerPageProperty] as PageReference;

            // With no usable container reference the loop is skipped, but the external list below
            // is still added.
            if (footerContainerPageRef != null && !PageReference.IsNullOrEmpty(footerContainerPageRef))
            {
                foreach (var footer in DataFactory.Instance.GetChildren(footerContainerPageRef))
                {
                    // LoadControl creates a separate instance for each child, so each footer
                    // column gets its own ContainerPageLink.
                    var footerPageList = (FooterPageList)LoadControl("~/Templates/Welvoria/Units/Placeable/FooterPageList.ascx");
                    footerPageList.ContainerPageLink = footer.PageLink;
                    FooterContainer.Controls.Add(footerPageList);
                }

            }

            //Loading FooterExternalPageList
            var footerExternalProperty = (FooterExternalPageList)LoadControl("~/Templates/Welvoria/Units/Placeable/FooterExternalPageList.ascx");
            FooterContainer.Controls.Add(footerExternalProperty);

        }
    }
}
