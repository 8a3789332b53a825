using System;
using System.Linq;
using System.Web.UI.WebControls;
using EPiServer.Core;

namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable
{
    /// <summary>
    /// The footer's last block: links to the children of the page that the current page, or else the start page,
    /// names as the container of external links.
    /// </summary>
    public class FooterExternalPageList : ControlBase
    {
        private const string FooterContainerPageExternalProperty = "FooterContainerPageExternalLink";

        protected Repeater PageList;

        protected void Page_Load(object sender, EventArgs e)
        {
            var containerPageRef = (CurrentPage == null ? null : CurrentPage[FooterContainerPageExternalProperty] as PageReference)
                ?? StartPageData[FooterContainerPageExternalProperty] as PageReference;
            if (PageReference.IsNullOrEmpty(containerPageRef))
            {
                Visible = false;
                return;
            }

            PageList.DataSource = DataFactory.Instance.GetChildren(containerPageRef).Where(p => p.VisibleInMenu);
            PageList.DataBind();
        }
    }
}
