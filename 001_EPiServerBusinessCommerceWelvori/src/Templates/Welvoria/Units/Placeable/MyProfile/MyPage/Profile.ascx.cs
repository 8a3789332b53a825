/*
 * Holds the AccountInfo and ProfileTab child controls and has no logic of its own; its load
 * handler is empty.
 */
using System;

namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.MyProfile.MyPage
{
    public class Profile : ControlBase
    {
        protected AccountInfo AccountInfo;
        protected ProfileTab ProfileTab;

        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
