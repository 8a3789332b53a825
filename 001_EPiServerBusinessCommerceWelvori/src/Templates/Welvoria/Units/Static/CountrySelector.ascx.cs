namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Static
{
    using System;
    using EPiServer.Business.Commerce.Welvoria.Controllers;
    using EPiServer.Business.Commerce.Welvoria.Helpers;
    using Mediachase.Commerce;
    using Mediachase.Commerce.Website;

    /// <summary>
    /// Allows a user to select Market
    /// </summary>
    public class MarketPicker : ControlBase
    {
        /// <summary>
        /// The drop down list of available markets.
        /// </summary>
        protected System.Web.UI.WebControls.DropDownList MarketList;

        private LanguagePickerController _languageController = new LanguagePickerController(UriSupport.AbsoluteUrlBySettings, EPiServer.Global.UrlRewriteProvider.ConvertToExternal, DataFactory.Instance.GetLanguageBranches);

        /// <summary>
        /// Handles the Load event of the Page control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Filled only on first load; postbacks keep the list from view state and so preserve
            // the user's selection.
            if (!IsPostBack)
            {
                foreach (var market in new MarketStorage().GetAvailableMarkets())
                {
                    string marketName = market.MarketName;
                    // A market without a name is shown by its ID.
                    marketName = string.IsNullOrWhiteSpace(marketName) ? market.MarketId.ToString() : marketName;

                    MarketList.Items.Add(new System.Web.UI.WebControls.ListItem(marketName, market.MarketId.ToString()));
                }

                // If the current market is not among the available ones, setting SelectedValue
                // throws.
                MarketList.SelectedValue = new MarketStorage().GetCurrentMarket().MarketId.ToString();
            }
        }

        /// <summary>
        /// Handles the SelectedIndexChanged event of the MarketList control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected void MarketList_SelectedIndexChanged(object sender, EventArgs e)
        {
            var marketStorage = new MarketStorage();
            // The selected value is a market ID string converted to MarketId.
            marketStorage.SetCurrentMarket((MarketId)MarketList.SelectedItem.Value);
            var updatedMarket = marketStorage.GetMarket((MarketId)MarketList.SelectedItem.Value);

            // The currency is switched to the new market's default so prices match the market.
            SiteContext.Current.Currency = updatedMarket.DefaultCurrency;

            // The same page is redirected to in the new market's default language, keeping the
            // query string.
            var url = this._languageController.GetAbsoluteLink(this.CurrentPage.PageLink, Request.QueryString, updatedMarket.DefaultLanguage.Name, CurrentPage.LinkURL);
            var hashTag = Request["hashtag"];

            // The hashtag request value is appended verbatim to keep the client-side fragment.
            Response.Redirect(EPiServer.UriSupport.ResolveUrlBySettings(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}{1}", url, hashTag)));
        }
    }
}
