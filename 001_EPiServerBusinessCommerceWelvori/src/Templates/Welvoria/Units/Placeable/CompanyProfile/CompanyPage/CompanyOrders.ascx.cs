/*
 * Supplies the company order list with its service URL, a page size of five and a prefix for
 * detail links, and registers the list and pager scripts on load.
 */
using System;
using EPiServer.Business.Commerce.Extensions;

namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.CompanyProfile.CompanyPage
{
    [FriendlyName("Related Orders")]
    public class CompanyOrders : ControlBase
    {
        protected const int ItemPerPage = 5;

        private string _companyOrderDetailPageLink;

        protected string ServicePath
        {
            get
            {
                // The URL ends with a slash, so operation names can be appended directly.
                return UriSupport.ResolveUrlBySettings("~/Services/CompanyOrderService.svc/");
            }
        }

        protected string LinkToCompanyOrderDetailPage
        {
            get
            {
                // The link is built once per control instance and then reused. It ends in
                // "?OrderId=", so appending an order ID of 42 gives "<detail page
                // link>?OrderId=42".
                if (String.IsNullOrEmpty(_companyOrderDetailPageLink))
                {
                    _companyOrderDetailPageLink = string.Format("{0}?{1}=",
                        this.GetPageLinkValueFromStartPage("CompanyOrderDetail"),
                        "OrderId");
                }

                return _companyOrderDetailPageLink;
            }
        }
        protected override void OnLoad(EventArgs e)
        {
            // Both scripts are registered on every load, postbacks included.
            Page.RegisterClientScriptFile("jquery.companyorderlist.js",
                EPiServer.UriSupport.ResolveUrlBySettings("~/Templates/Welvoria/Scripts/jquery.companyorderlist.js"));
            Page.RegisterClientScriptFile("jquery.pager.js",
                EPiServer.UriSupport.ResolveUrlBySettings("~/Templates/Welvoria/Scripts/jquery.pager.js"));
        }

    }
}
