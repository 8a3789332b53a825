/*
 * Sends every user who is not a company admin to the start page's "MyPageLink" page. This check
 * runs before the base class's authentication check, because base.OnInit is called afterwards.
 */
using System;
using EPiServer.Business.Commerce.Welvoria.Helpers;

namespace EPiServer.Business.Commerce.Welvoria
{
    public class CompanyAuthorizedPageBase : AuthorizedPageBase
    {
        private const string MyPageProperyName = "MyPageLink";

        protected override void OnInit (EventArgs e)
        {
            // checking is_admin
            if (!ProfileHelper.IsCompanyAdmin)
            {
                string redirectTo = GetPageLinkValueFromStartPage(MyPageProperyName);
                Response.Redirect(redirectTo);
            }

            base.OnInit(e);
        }
    }
}
