/*
 * Runs an admin tab that edits one market: its ID, name, description, enabled and
 * price-includes-tax flags, and its countries, languages and currencies, each with a dual list
 * and, for languages and currencies, a default dropdown. LoadContext pulls the source and
 * destination MarketImpl objects from the shared context dictionary, and it must run before
 * DataBind, because BindForm reads the source market whenever an ID is present or a copy is
 * requested. DataBind calls BindForm, which fills the controls from the source market. SaveChanges
 * writes the control values into the destination market and calls the market service to create or
 * update it. MarketIDCheck and MarketNameCheck are server-side validators that reject a duplicate
 * ID or name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Globalization;
using System.Linq;
using Mediachase.Commerce.Manager;
using Mediachase.Commerce.Manager.Core;
using Mediachase.Commerce.Markets;
using Mediachase.Commerce.Orders.Dto;
using Mediachase.Commerce.Orders.Managers;
using Mediachase.Commerce.Catalog.Managers;
using Mediachase.Web.Console;
using EPiServer.DataAbstraction;
using EPiServer.ServiceLocation;
using EPiServer.Framework.Localization;

namespace Mediachase.Commerce.Manager.Market.Tabs
{
    public class MarketEditTab : Mediachase.Web.Console.BaseClasses.BaseUserControl, Mediachase.Web.Console.Interfaces.IAdminTabControl,
        Mediachase.Web.Console.Interfaces.IDynamicParamControl, Mediachase.Web.Console.Interfaces.IAdminContextControl, Mediachase.Web.Console.Interfaces.IPreCommit
    {
        #region Private fields
        /// <summary>
        /// The market ID parameter name.
        /// </summary>
        private const string _MarketIdString = "MarketId";

        /// <summary>
        /// Key of the source market in the context dictionary read by LoadContext.
        /// </summary>
        private const string _MarketSourceString = "MarketSrc";
        /// <summary>
        /// Key of the destination market in the context dictionary, read by both LoadContext and
        /// SaveChanges.
        /// </summary>
        private const string _MarketDestinationString = "MarketDest";
        private const string _MarketEditSessionKey = "CALRETEC.Market.Edit";

        /// <summary>
        /// Market whose values populate the form, set by LoadContext; BindForm uses it without a
        /// null check unless there is no ID and no copy command.
        /// </summary>
        private Mediachase.Commerce.Markets.MarketImpl _MarketSrc;
        /// <summary>
        /// Set by LoadContext, although SaveChanges reads the destination straight from its context
        /// argument rather than from this field.
        /// </summary>
        private Mediachase.Commerce.Markets.MarketImpl _MarketDest;
        #endregion

        #region Protected fields
        protected TextBox MarketID;
        protected RequiredFieldValidator MarketIDRequiredValidator;
        protected RegularExpressionValidator MarketIDLengthValidator;
        protected RegularExpressionValidator MarketIDValidator;
        protected CustomValidator MarketIDUniqueCustomValidator;
        protected TextBox MarketName;
        protected RequiredFieldValidator MarketNameRequiredValidator;
        protected RegularExpressionValidator MarketNameValidator;
        protected CustomValidator MarketNameUniqueCustomValidator;
        protected TextBox MarketDescription;
        protected Mediachase.Commerce.Manager.Core.Controls.BooleanEditControl IsMarketActive;
        protected Mediachase.Commerce.Manager.Core.Controls.BooleanEditControl IsPricesIncludeTax;
        protected Literal Literal2;
        protected Mediachase.Web.Console.Controls.DualList CountryList;
        protected System.Web.UI.HtmlControls.HtmlTableRow CountryTableRow;
        protected System.Web.UI.WebControls.Label Label3;
        protected DropDownList ddlCountryList;
        protected Literal Literal5;
        protected Mediachase.Web.Console.Controls.DualList LanguageList;
        protected System.Web.UI.HtmlControls.HtmlTableRow LanguageTableRow;
        protected System.Web.UI.WebControls.Label Label1;
        protected DropDownList ddlLanguageList;
        protected Literal Literal1;
        protected Mediachase.Web.Console.Controls.DualList CurrencyList;
        protected System.Web.UI.HtmlControls.HtmlTableRow CurrencyTableRow;
        protected System.Web.UI.WebControls.Label Label2;
        protected DropDownList ddlCurrencyList;
        #endregion

        #region Public methods
        /// <summary>
        /// Gets the market ID from the query string.
        /// </summary>
        /// <value>The market ID.</value>
        public string MarketId
        {
            get
            {
                // String.Empty is passed as the fallback, and BindForm compares against that to
                // recognise a brand-new market.
                return Mediachase.Web.Console.Common.ManagementHelper.GetValueFromQueryString(_MarketIdString, String.Empty);
            }
        }
        /// <summary>
        /// True only when the "cmd" parameter equals "COPY" ignoring case, so "copy" gives true and
        /// a missing parameter gives false.
        /// </summary>
        public bool NeedCopy
        {
            get
            {
                bool result = false;
                if (Parameters["cmd"] != null)
                {
                    result = String.Compare(Parameters["cmd"].ToString(), "COPY", StringComparison.InvariantCultureIgnoreCase) == 0;
                }
                return result;
            }
        }
        #endregion

        #region Events handling
        protected void Page_Load(object sender, EventArgs e)
        {

        }
        #endregion

        #region Private methods

        /// <summary>
        /// Binds the market form.
        /// </summary>
        private void BindForm()
        {
            // New market: with no ID and no copy command, every country, language and currency
            // lands on the unselected side and no default is picked.
            if (MarketId == String.Empty && !NeedCopy)
            {
                BindCountries(null);
                BindLanguages(null);
                BindCurrencies(null);
                return;
            }

            Mediachase.Commerce.Markets.MarketImpl m = _MarketSrc;

            // A copy keeps every other value from the source but blanks the ID so a new one must
            // be typed; Enabled is not touched here.
            if (NeedCopy)
            {
                this.MarketID.Text = String.Empty;
            }
            else
            {
                this.MarketID.Text = m.MarketId.Value;
                // The ID box is editable only when the source market has an empty ID, so an
                // existing market's ID is locked, which also makes MarketIDCheck skip its
                // uniqueness test.
                this.MarketID.Enabled = String.IsNullOrEmpty(m.MarketId.Value);
            }

            this.MarketName.Text = m.MarketName;
            this.MarketDescription.Text = m.MarketDescription;

            this.IsMarketActive.IsSelected = m.IsEnabled;
            this.IsPricesIncludeTax.IsSelected = m.PricesIncludeTax;

            BindCountries(m);
            BindLanguages(m);
            BindCurrencies(m);
        }

        /// <summary>
        /// Each country row becomes one ListItem that goes into both the dropdown and one side of
        /// the dual list, with the same instance shared by both. A row goes to the right side when
        /// its Code exactly matches, case-sensitively, an entry in the market's countries; for
        /// example, countries {"USA"} moves the "USA" row right and leaves all others left.
        /// </summary>
        private void BindCountries(MarketImpl market)
        {
            List<ListItem> itemsLeft = new List<ListItem>();
            List<ListItem> itemsRight = new List<ListItem>();

            this.ddlCountryList.Items.Clear();

            foreach (DataRow row in CountryManager.GetCountries(true).Country.Rows)
            {
                bool selected = false;


                // A null market or an empty country collection skips matching, so every item goes
                // to the left side.
                if (market != null && market.CountriesCollection.Count > 0)
                {
                    foreach (string obj in market.CountriesCollection)
                    {
                        if (obj.Equals(row["Code"].ToString()))
                        {
                            selected = true;
                            break;
                        }
                    }
                }

                System.Web.UI.WebControls.ListItem item = new System.Web.UI.WebControls.ListItem(row["Name"].ToString(), row["Code"].ToString());
                this.ddlCountryList.Items.Add(item);

                if (selected)
                {
                    itemsRight.Add(item);
                }
                else
                {
                    itemsLeft.Add(item);
                }
            }

            this.CountryList.LeftDataSource = itemsLeft;
            this.CountryList.RightDataSource = itemsRight;
            this.CountryList.DataBind();
        }

        protected void CountryList_CountryMoved(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Lists enabled language branches, matching them to the market's cultures by name ignoring
        /// case. Each item's value is the culture name uppercased, for example "en-US" becomes
        /// "EN-US".
        /// </summary>
        private void BindLanguages(MarketImpl market)
        {
            List<ListItem> itemsLeft = new List<ListItem>();
            List<ListItem> itemsRight = new List<ListItem>();

            this.ddlLanguageList.Items.Clear();

            foreach (LanguageBranch lBranch in ServiceLocator.Current.GetInstance<ILanguageBranchRepository>().ListEnabled())
            {
                bool selected = false;


                if (market != null && market.LanguagesCollection.Count > 0)
                {
                    foreach (CultureInfo obj in market.LanguagesCollection)
                    {
                        if (obj.Name.Equals(lBranch.Culture.Name.ToString(), StringComparison.CurrentCultureIgnoreCase))
                        {
                            selected = true;
                            break;
                        }
                    }
                }

                System.Web.UI.WebControls.ListItem item = new System.Web.UI.WebControls.ListItem(lBranch.Name, lBranch.Culture.Name.ToUpperInvariant());
                this.ddlLanguageList.Items.Add(item);

                if (selected)
                {
                    itemsRight.Add(item);
                }
                else
                {
                    itemsLeft.Add(item);
                }
            }

            this.LanguageList.LeftDataSource = itemsLeft;
            this.LanguageList.RightDataSource = itemsRight;
            this.LanguageList.DataBind();

            ListItem itemToSelect = null;

            if (market != null)
            {
                // FindByValue compares exactly, so the default culture name is uppercased to match
                // the item values; if the default is not an enabled branch, nothing is selected.
                itemToSelect = this.ddlLanguageList.Items.FindByValue(market.DefaultLanguage.Name.ToUpperInvariant());
                if (itemToSelect != null)
                {
                    itemToSelect.Selected = true;
                }
            }
        }

        /// <summary>
        /// Follows the same pattern as BindLanguages for currency rows: matching on CurrencyCode
        /// ignores case, and item values are uppercased codes.
        /// </summary>
        private void BindCurrencies(MarketImpl market)
        {
            List<ListItem> itemsLeft = new List<ListItem>();
            List<ListItem> itemsRight = new List<ListItem>();

            this.ddlCurrencyList.Items.Clear();

            foreach (DataRow row in CurrencyManager.GetCurrencyDto().Currency.Rows)
            {
                bool selected = false;


                if (market != null && market.CurrenciesCollection.Count > 0)
                {
                    foreach (Currency obj in market.CurrenciesCollection)
                    {
                        if (obj.CurrencyCode.Equals(row["CurrencyCode"].ToString(), StringComparison.CurrentCultureIgnoreCase))
                        {
                            selected = true;
                            break;
                        }
                    }
                }

                System.Web.UI.WebControls.ListItem item = new System.Web.UI.WebControls.ListItem(row["Name"].ToString(), row["CurrencyCode"].ToString().ToUpper());
                this.ddlCurrencyList.Items.Add(item);

                if (selected)
                {
                    itemsRight.Add(item);
                }
                else
                {
                    itemsLeft.Add(item);
                }
            }

            this.CurrencyList.LeftDataSource = itemsLeft;
            this.CurrencyList.RightDataSource = itemsRight;
            this.CurrencyList.DataBind();

            ListItem itemToSelect = null;

            if (market != null)
            {
                // The default code is uppercased to match the stored item values; an unknown code
                // leaves the dropdown without a selection.
                itemToSelect = this.ddlCurrencyList.Items.FindByValue(market.DefaultCurrency.CurrencyCode.ToUpper());
                if (itemToSelect != null)
                {
                    itemToSelect.Selected = true;
                }
            }
        }

        #endregion

        #region Public methods
        /// <summary>
        /// Databinds this instance.
        /// </summary>
        public override void DataBind()
        {
            // This is the entry point that fills the form, so LoadContext must already have
            // supplied _MarketSrc.
            base.DataBind();
            BindForm();
        }

        #region IAdminContextControl Members

        public void LoadContext(IDictionary context)
        {
            // pull the Market from the context
            _MarketSrc = (MarketImpl)context[_MarketSourceString];
            _MarketDest = (MarketImpl)context[_MarketDestinationString];
        }


        /// <summary>
        /// Saves the changes.
        /// </summary>
        /// <param name="context">The context.</param>
        public void SaveChanges(IDictionary context)
        {
            // pull the Market
            MarketImpl market = (MarketImpl)context[_MarketDestinationString];

            bool isNew = false;
            // A destination whose ID equals an empty MarketId is treated as new. A fresh
            // MarketImpl keyed by the typed ID replaces it, and CreateMarket is called instead of
            // UpdateMarket; the context entry itself is not replaced.
            if (market != null && market.MarketId == new Mediachase.Commerce.MarketId(String.Empty))
            {
                isNew = true;
                market = new MarketImpl(new Mediachase.Commerce.MarketId(MarketID.Text));
            }

            market.MarketName = MarketName.Text;
            market.MarketDescription = MarketDescription.Text;

            market.IsEnabled = IsMarketActive.IsSelected;
            market.PricesIncludeTax = IsPricesIncludeTax.IsSelected;

            // Each collection is cleared and rebuilt from the right-hand items, so items moved
            // back to the left are removed from the market.
            market.CountriesCollection.Clear();
            foreach (ListItem item in CountryList.RightItems)
            {
                market.CountriesCollection.Add(item.Value);
            }

            market.LanguagesCollection.Clear();
            foreach (ListItem item in LanguageList.RightItems)
            {
                // Item values are uppercased culture names such as "EN-US", which CultureInfo
                // accepts because culture names are case-insensitive.
                market.LanguagesCollection.Add(new CultureInfo(item.Value));
            }
            // The default comes only from the dropdown, with no check that it is among the
            // languages chosen in the dual list.
            market.DefaultLanguage = new CultureInfo(ddlLanguageList.SelectedValue);

            market.CurrenciesCollection.Clear();
            foreach (ListItem item in CurrencyList.RightItems)
            {
                market.CurrenciesCollection.Add(new Currency(item.Value));
            }
            // As with the language, the default currency is taken from the dropdown independently
            // of the selected currencies.
            market.DefaultCurrency = new Currency(ddlCurrencyList.SelectedValue);

            // attempt to save
            if (isNew)
                ServiceLocator.Current.GetInstance<IMarketService>().CreateMarket(market);
            else
                ServiceLocator.Current.GetInstance<IMarketService>().UpdateMarket(market);
        }

        /// <summary>
        /// No pre-commit work is done for this tab.
        /// </summary>
        public void PreCommitChanges(IDictionary context)
        {
        }
        #endregion

        #endregion

        #region Events

        /// <summary>
        /// Fails only when the ID box is enabled and the service already returns a market for the
        /// typed ID; for an existing market the box is disabled, so the check always passes.
        /// </summary>
        public void MarketIDCheck(object sender, ServerValidateEventArgs args)
        {
            if (MarketID.Enabled && ServiceLocator.Current.GetInstance<IMarketService>().GetMarket(new Mediachase.Commerce.MarketId(MarketID.Text)) != null)
            {
                args.IsValid = false;
            }
            else
            {
                args.IsValid = true;
            }
        }

        public void MarketNameCheck(object sender, ServerValidateEventArgs args)
        {
            // Fails when another market has the same name after trimming the input, ignoring case,
            // while markets whose ID equals the typed ID are excluded so a market can keep its own
            // name. For example, with market "EU" named "Europe", editing EU with "europe "
            // passes, but a new market "NA" named "EUROPE" fails.
            if ((from m in ServiceLocator.Current.GetInstance<IMarketService>().GetAllMarkets()
                 where string.Equals(m.MarketName, MarketName.Text.Trim(), StringComparison.OrdinalIgnoreCase) && !m.MarketId.Equals(new Mediachase.Commerce.MarketId(MarketID.Text))
                 select m).Any<IMarket>())
            {
                args.IsValid = false;
            }
            else
            {
                args.IsValid = true;
            }
        }

        #endregion
    }
}
