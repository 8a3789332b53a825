using System;

namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Static
{
    public class FooterModule : ControlBase
    {
        /// <summary>
        /// The page-load handler is empty; the layout comes from the child controls.
        /// </summary>
        protected NavigatorBlock footerNavigatorBlock;

        protected Copyright copyRight;

        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
