/*
 * Holds the ReviewsTab child control and has no logic of its own; its load handler is empty.
 */
using System;

namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.MyProfile.MyPage
{
    public class ProfileTab : ControlBase
    {
        protected ReviewsTab MyProfileReviewList;
       
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
