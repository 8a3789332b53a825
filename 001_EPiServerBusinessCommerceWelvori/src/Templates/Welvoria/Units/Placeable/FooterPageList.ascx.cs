using System;
using System.Linq;
using System.Web.UI.WebControls;
using EPiServer.Core;

namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable
{
    /// <summary>
    /// One block of the footer: the name of its container page and links to that page's children shown in menus.
    /// </summary>
    public class FooterPageList : ControlBase
    {
        protected Literal Heading;
        protected Repeater PageList;

        public PageReference ContainerPageLink { get; set; }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (PageReference.IsNullOrEmpty(ContainerPageLink))
            {
                Visible = false;
                return;
            }

            Heading.Text = DataFactory.Instance.GetPage(ContainerPageLink).PageName.ToHtmlEncoded();
            PageList.DataSource = DataFactory.Instance.GetChildren(ContainerPageLink).Where(p => p.VisibleInMenu);
            PageList.DataBind();
        }
    }
}
