/*
 * Code-behind that only declares the header's child controls: logo, local store, commands, basket
 * and main menu. It derives from plain UserControl and its load handler is empty.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Static
{
    public class HeaderModule : UserControl
    {
        protected Logo logo;

        protected LocalStore localStore;

        protected HeaderCommands headerCommands;

        protected Basket basket;

        protected MainMenu MainMenu;

        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
