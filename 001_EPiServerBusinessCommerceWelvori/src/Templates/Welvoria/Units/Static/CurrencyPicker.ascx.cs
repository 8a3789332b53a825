/*
 * A currency dropdown. On the first load it binds the commerce currencies and preselects the site
 * context's currency. On change it stores the choice in the site context and redirects to the same
 * address, so the page renders again in the new currency. The hidden hashTag field carries the
 * client-side fragment back onto the redirect address.
 */
using System;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Mediachase.Commerce.Catalog.Managers;
using Mediachase.Commerce.Website;

namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Static
{
    public partial class CurrencyPicker : System.Web.UI.UserControl
    {
        protected DropDownList currencySelect;
        protected HtmlInputHidden hashTag;

        protected void Page_Load (object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                var currencies = CurrencyManager.GetCurrencyDto();
                if (currencies != null)
                {
                    currencySelect.DataSource = currencies.Currency;
                    currencySelect.DataTextField = "Name";
                    currencySelect.DataValueField = "CurrencyCode";
                    // Set before DataBind; the list applies the selection once its items exist.
                    currencySelect.SelectedValue = SiteContext.Current.CurrencyCode;
                    currencySelect.DataBind();
                }
            }
        }

        protected void currencySelect_SelectedIndexChanged (object sender, EventArgs e)
        {
            SiteContext.Current.CurrencyCode = currencySelect.SelectedValue;

            // Browsers do not send the fragment, so its value comes from the hidden field and is
            // appended to RawUrl.
            Response.Redirect(UriSupport.ResolveUrlBySettings(string.Format("{0}{1}", Request.RawUrl, hashTag.Value)));
        }
    }
}
