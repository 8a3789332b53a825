/*
 * Provides a dialog for searching catalog entries, configuring a chosen entry in an
 * entry-type-specific child control, and adding it to an order group named by the query string.
 * Page_Load loads the order group on every request and fills the dropdowns on the first request.
 * On a postback during configuration it recreates the child control from the path kept in
 * ViewState, and it then rebinds the search grid. BindGrid turns the dropdowns, the keyword and
 * the ViewState paging and sorting into search criteria, binds the results, and retries once with
 * all filters cleared if search throws. ConfigureButton_Click swaps the search view for the
 * configuration view and BackButton_Click reverses that. AddItemButton_Click saves the child
 * control, then validates and saves the order in a way that depends on its kind, collects warnings
 * and closes the frame.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Web.UI.WebControls;
using EPiServer.Commerce.Order;
using EPiServer.Commerce.Order.Internal;
using EPiServer.DataAbstraction;
using EPiServer.ServiceLocation;
using Mediachase.BusinessFoundation;
using Mediachase.BusinessFoundation.Data;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Commerce.Catalog.Managers;
using Mediachase.Commerce.Catalog.Objects;
using Mediachase.Commerce.Core;
using Mediachase.Commerce.Core.Features;
using Mediachase.Commerce.Core.Managers;
using Mediachase.Commerce.Engine;
using Mediachase.Commerce.Extensions;
using Mediachase.Commerce.Manager.Apps.Core.CommandHandlers.Common;
using Mediachase.Commerce.Manager.Apps.Order.EntryTypes;
using Mediachase.Commerce.Manager.Apps_Code.Order;
using Mediachase.Commerce.Manager.Core.Controls;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Managers;
using Mediachase.ConsoleManager.Apps.Catalog;
using Mediachase.Search;
using Mediachase.Search.Extensions;
using Mediachase.Web.Console.Common;
using Mediachase.Web.Console.Interfaces;
using Resources;
using DataSource = Mediachase.Commerce.Catalog.DataSources.CatalogIndexSearchDataSource;
#endregion

namespace Mediachase.Commerce.Manager.Apps.Order.Modules
{
    [Obsolete("This will be removed when we remove the order management UI in Commerce Manager")]
    public class CatalogEntrySearchDialog : MCDataBoundControl
    {
        /// <summary>
        /// Keys of the name/value collection that SearchButton_Click writes into the dialog's
        /// cookie.
        /// </summary>
        internal static class EntrySearchParameters
        {
            public const string _Sites = "Sites";
            public const string _Language = "Language";
            public const string _Catalog = "Catalog";
            public const string _Keywords = "Keywords";
            public const string _EntryTypes = "EntryTypes";
            public const string _AdvancedSearch = "AdvancedSearch";
            public const string _Market = "Market";
        }

        /// <summary>
        /// Value of the "all" item in the catalog, language and entry type dropdowns; every reader
        /// of those dropdowns compares against it to decide whether to apply that filter.
        /// </summary>
        private const string _allValue = "[all]";

        /// <summary>
        /// Service wrappers resolved through their Service property when first used, not at
        /// construction.
        /// </summary>
        private Injected<IOrderRepository> _orderRepository;
        private Injected<IFeatureSwitch> _featureSwitch;
        private Injected<CatalogService> _catalogService;
        /// <summary>
        /// Assigned by LoadCurrentOrderGroup at the start of each Page_Load and again for
        /// serializable carts in AddItemButton_Click; CurrentOrderGroup, CurrentShipment and
        /// BindGrid's market filter all read it.
        /// </summary>
        private IOrderGroup _currentOrderGroup;

        #region Controls
        protected McDock DockTop;
        protected Label lblErrorInfo;
        protected System.Web.UI.HtmlControls.HtmlTable SearchTable;
        protected TextBox tbKeywordValue;
        protected Button SearchButton;
        protected LinkButton AdvancedSearchButton;
        protected System.Web.UI.HtmlControls.HtmlTable AdvancedTable;
        protected DropDownList ddlCatalogs;
        protected DropDownList ddlLanguages;
        protected DropDownList ddlEntryTypes;
        protected System.Web.UI.HtmlControls.HtmlGenericControl EntryInfoBlock;
        protected Label SelectedEntry;
        protected Label SelectedEntryLabel;
        protected CalretecListViewControl MyListView;
        protected System.Web.UI.HtmlControls.HtmlInputHidden SelectedEntryId;
        protected System.Web.UI.UpdatePanel EntryUpdatePanel;
        protected Panel ControlPanel;
        protected McDock DockBottom;
        protected Button CancelButton;
        protected Button ConfigureButton;
        protected Button BackButton;
        protected Button AddItemButton;
        #endregion

        #region Properties
        /// <summary>
        /// Page size for the list view, kept in ViewState across postbacks and 20 when unset; the
        /// paging handler overwrites it with the pager's value.
        /// </summary>
        protected int MaximumRows
        {
            get { return ManagementHelper.GetIntegerValue(ViewState["MaximumRows"], 20); }
            set { ViewState["MaximumRows"] = value; }
        }
        /// <summary>
        /// Zero-based index of the first record to fetch; SearchButton_Click resets it to 0 so a
        /// new search starts on the first page.
        /// </summary>
        protected int StartRowIndex
        {
            get { return ManagementHelper.GetIntegerValue(ViewState["StartRowIndex"], 0); }
            set { ViewState["StartRowIndex"] = value; }
        }
        /// <summary>
        /// An empty expression means BindGrid adds no sort to the criteria.
        /// </summary>
        protected string CurrentSortExpression
        {
            get { return ManagementHelper.GetStringValue(ViewState["CurrentSortExpression"], string.Empty); }
            set { ViewState["CurrentSortExpression"] = value; }
        }
        /// <summary>
        /// Falls back to Ascending when ViewState holds nothing; BindGrid turns Descending into the
        /// descending flag of SearchSort.
        /// </summary>
        protected SortDirection CurrentSortDirection
        {
            get
            {
                SortDirection retVal = SortDirection.Ascending;

                if (ViewState["CurrentSortDirection"] != null)
                {
                    retVal = (SortDirection)ViewState["CurrentSortDirection"];
                }

                return retVal;
            }
            set { ViewState["CurrentSortDirection"] = value; }
        }
        /// <summary>
        /// Holds the advanced table's visibility while the configuration view hides it, so
        /// BackButton_Click can restore it.
        /// </summary>
        protected bool AdvancedTableVisible
        {
            get { return ManagementHelper.GetBooleanValue(ViewState["AdvancedTableVisible"], false); }
            set { ViewState["AdvancedTableVisible"] = value; }
        }
        /// <summary>
        /// App-relative path of the child control in ControlPanel. While non-empty, Page_Load
        /// reloads that control on each postback, because dynamically added controls are not
        /// recreated by the page; BackButton_Click clears it.
        /// </summary>
        protected string ControlName
        {
            get { return ManagementHelper.GetStringValue(ViewState["ControlName"], string.Empty); }
            set { ViewState["ControlName"] = value; }
        }        
        
        protected bool IsNewOrder
        {
            get
            {
                return OrderGroupId == 0;
            }
        }
        
        #endregion

        #region Query String Params
        /// <summary>
        /// Order group id from the "id" query value; LoadCurrentOrderGroup loads an existing order
        /// only when it is above zero, and otherwise builds a new order group object.
        /// </summary>
        public int OrderGroupId
        {
            get
            {
                return ManagementHelper.GetIntFromQueryString("id");
            }
        }

        public Guid CustomerId
        {
            get
            {
                return ManagementHelper.GetGuidFromQueryString("customerid");
            }
        }

        protected IOrderGroup CurrentOrderGroup
        {
            get
            {
                return this._currentOrderGroup;
            }
        }        

        /// <summary>
        /// Shipment id from the "ContainerId" query value; CurrentShipment uses it to pick a
        /// specific shipment of an existing order.
        /// </summary>
        public int ContainerId
        {
            get
            {
                return ManagementHelper.GetIntFromQueryString("ContainerId");
            }
        }

        /// <summary>
        /// Null when there is no order group or it has no forms. For an existing order with a
        /// non-zero ContainerId it is the first form's shipment with that id, or null if none
        /// matches; otherwise it is the first shipment, or null if the first form has none.
        /// Example: id 5 and ContainerId 12 give the first form's shipment 12.
        /// </summary>
        protected IShipment CurrentShipment
        {
            get
            {
                if (CurrentOrderGroup == null || !CurrentOrderGroup.Forms.Any())
                {
                    return null;
                }
                if (OrderGroupId > 0 && ContainerId != 0)
                {
                    return CurrentOrderGroup.GetFirstForm().Shipments.FirstOrDefault(x => x.ShipmentId == ContainerId);
                }
                return CurrentOrderGroup.GetFirstForm().Shipments.Any() ? CurrentOrderGroup.GetFirstShipment() : null;
            }
        }

        private const string _ParentOrderIdQSKey = "ParentOrderId";

        /// <summary>
        /// Parent purchase order id from the query string; LoadCurrentOrderGroup tries it, together
        /// with ReturnFormId, before falling back for new order groups.
        /// </summary>
        public int ParentOrderGroupId
        {
            get
            {
                return ManagementHelper.GetIntFromQueryString(_ParentOrderIdQSKey);
            }
        }

        /// <summary>
        /// Looked up again on each access; nothing is cached here.
        /// </summary>
        protected PurchaseOrder CurrentPurchaseOrder
        {
            get
            {
                return OrderHelper.GetPurchaseOrderById(this.ParentOrderGroupId);
            }
        }

        private const string _ReturnFormIdQSKey = "ReturnFormId";

        public int ReturnFormId
        {
            get
            {
                return ManagementHelper.GetIntFromQueryString(_ReturnFormIdQSKey);
            }
        }

        private OrderForm _returnOrderForm;

        /// <summary>
        /// Caches the return form of the parent purchase order whose OrderFormId equals
        /// ReturnFormId; when no form matches, the cache stays null and the lookup repeats on the
        /// next access.
        /// </summary>
        protected OrderForm CurrentReturnOrderForm
        {
            get
            {
                if (this._returnOrderForm == null)
                {
                    this._returnOrderForm = this.CurrentPurchaseOrder.ReturnOrderForms.ToArray().FirstOrDefault(x => x.OrderFormId == this.ReturnFormId);
                }

                return this._returnOrderForm;
            }
        }

        /// <summary>
        /// Command to navigate to after an item is added; when empty, the frame closes with an
        /// empty URL and no status message is shown.
        /// </summary>
        protected string CommandName
        {
            get
            {
                return ManagementHelper.GetValueFromQueryString("commandName", string.Empty);
            }
        }

        /// <summary>
        /// View name that selects how LoadCurrentOrderGroup loads the order
        /// ("PaymentPlan-ObjectView", "ShoppingCart-ObjectView" or any other) and how
        /// AddItemButton_Click saves a cart.
        /// </summary>
        protected string CommandViewName
        {
            get
            {
                return ManagementHelper.GetValueFromQueryString("CommandViewName", string.Empty);
            }
        }
        #endregion

        /// <summary>
        /// Height of the top dock: 30 as a base, plus 25 for a visible non-empty error, plus 25
        /// when the advanced table shows, so both together give 80. It must be called after any
        /// change to those two.
        /// </summary>
        private void UpdateDockTopSize()
        {
            int size = 30;
            if (lblErrorInfo.Visible && !string.IsNullOrEmpty(lblErrorInfo.Text))
            {
                size = size + 25;
            }
            if (AdvancedTable.Visible)
            {
                size = size + 25;
            }

            DockTop.DefaultSize = size;

        }

        #region Page_Load
        protected void Page_Load(object sender, EventArgs e)
        {

            // Handlers are attached on every request because subscriptions are not kept across
            // postbacks; the Changing and Sorting handlers store state in ViewState and the
            // Changed and Sorted handlers rebind with it.
            MyListView.CurrentListView.PagePropertiesChanged += CurrentListView_PagePropertiesChanged;
            MyListView.CurrentListView.PagePropertiesChanging += CurrentListView_PagePropertiesChanging;
            MyListView.CurrentListView.Sorting += CurrentListView_Sorting;
            MyListView.CurrentListView.Sorted += CurrentListView_Sorted;

            // Loaded first because CurrentShipment, the market filter in BindGrid and the add
            // logic all depend on it.
            this._currentOrderGroup = this.LoadCurrentOrderGroup();

            // In the shopping cart view, when an id was given but nothing loaded, this shows an
            // error, hides the search UI and returns before binding the grid.
            if (CurrentShipment == null && OrderGroupId > 0 && CommandViewName.Equals("ShoppingCart-ObjectView") && CurrentOrderGroup==null)
			{
				lblErrorInfo.Text = "Shipment not found!";
				lblErrorInfo.Visible = true;
				SearchTable.Visible = false;
				AdvancedTable.Visible = false;
                MyListView.Visible = false;
				return;
			}

            // First request only: fills the catalog and language dropdowns and sets up the
            // buttons; a non-empty saved search cookie makes the advanced table's current
            // visibility the remembered one.
            if (!IsPostBack)
            {
                BindDictionaries();
                BindButtons();
                if (ManagementHelper.GetCookie(_catalogEntrySearchDialogCookieName).Count > 0)
                {
                    AdvancedTableVisible = AdvancedTable.Visible;
                }
            }
            else
            {
                // A postback during configuration must recreate the child control and give it
                // context again so its posted values and events are processed; it passes false for
                // DoInitializationKey, where ConfigureButton_Click passes true.
                if (!String.IsNullOrEmpty(this.ControlName))
                {
                    // The entry is looked up from the value in the SelectedEntryId hidden field
                    // with the same response group that ConfigureButton_Click uses.
                    var selectedCatalogEntry = _catalogService.Service.GetCatalogEntry(SelectedEntryId.Value, CatalogEntryResponseGroup_ExtendedInfo);
                    if (selectedCatalogEntry != null)
                    {
                        SelectedEntryLabel.Text = selectedCatalogEntry.Name;

                        System.Web.UI.Control control = LoadControl(this.ControlName);
                        ControlPanel.Controls.Add(control);

                        if (control is IAdminContextControl)
                        {
                            IDictionary context = new ListDictionary();
                            context.Add(SelectedEntryKey, selectedCatalogEntry);
                            context.Add(DoInitializationKey, false);
                            // The selected catalog goes into the context only when a specific
                            // catalog is chosen, not the "all" item.
                            if (ddlCatalogs.SelectedValue != _allValue)
                            {
                                context.Add(SelectedCatalogKey, ddlCatalogs.SelectedValue);
                            }
                            ((IAdminContextControl)control).LoadContext(context);
                        }
                    }
                    
                }
            }
            // The grid is rebound on every request that gets this far, first load and postback
            // alike; the paging and sorting handlers bind it again with their updated state.
            BindGrid();

            UpdateDockTopSize();
            

        }
        #endregion

        #region BindDictionaries
        private void BindDictionaries()
        {
            BindCatalogs();
            BindLanguages();            
        }

        /// <summary>
        /// The first item is the "all" value; each catalog's name serves as both its text and its
        /// value, and BindGrid adds that value to CatalogNames.
        /// </summary>
        private void BindCatalogs()
        {
            ddlCatalogs.Items.Clear();

            // Add "By All" catalogs item to the list
            ddlCatalogs.Items.Add(new ListItem(OrderStrings.SelectCatalog, _allValue));
            foreach (CatalogDto.CatalogRow row in CatalogContext.Current.GetCatalogDto().Catalog)
            {
                ddlCatalogs.Items.Add(new ListItem(row.Name));
            }
        }

        /// <summary>
        /// Runs only on the first request, so the list is not cleared first. Each enabled language
        /// uses its culture name as the value; the default language is lowercased and matched
        /// ordinally, so "EN" selects an item only if its value is exactly "en".
        /// </summary>
        private void BindLanguages()
        {
            // Add "By All" language to list
            ddlLanguages.Items.Add(new ListItem(OrderStrings.SelectLanguage, _allValue));

            var languages = ServiceLocator.Current.GetInstance<ILanguageBranchRepository>();
            foreach (LanguageBranch lang in languages.ListEnabled())
            {
                ListItem newItem = new ListItem(lang.Name, lang.Culture.Name);
                ddlLanguages.Items.Add(newItem);
            }
            ManagementHelper.SelectListItem(ddlLanguages, CommonSettingsManager.GetDefaultLanguage().ToLower(), StringComparer.Ordinal);
        }        
        #endregion

        #region BindButtons
        /// <summary>
        /// Cancel's client-side click closes the opened frame, and Configure runs the
        /// SaveSelectedId script in the browser before its postback.
        /// </summary>
        private void BindButtons()
        {
            CancelButton.Text = GetGlobalResourceObject("Common", "btnCancel").ToString();
            CancelButton.Attributes.Add("onclick", CommandHandler.GetCloseOpenedFrameScript(Page, string.Empty, false, true));
            ConfigureButton.OnClientClick = "SaveSelectedId();";
        }
        #endregion

        #region AdvancedSearchButton_Click
        /// <summary>
        /// Flips the advanced table's visibility; it does not update AdvancedTableVisible, which
        /// only Page_Load and ConfigureButton_Click record.
        /// </summary>
        protected void AdvancedSearchButton_Click(object sender, EventArgs e)
        {
            if (AdvancedTable.Visible)
            {
                AdvancedTable.Visible = false;
            }
            else
            {
                AdvancedTable.Visible = true;
            }
            UpdateDockTopSize();
        }
        #endregion

        private const string _catalogEntrySearchDialogCookieName = "CatalogEntrySearchDialog";

        #region SearchButton_Click
        /// <summary>
        /// A new search restarts paging in both ViewState and the pager before binding, then keeps
        /// the filters in a cookie for 14 days; Sites is always stored as the "all" value.
        /// </summary>
        protected void SearchButton_Click(object sender, EventArgs e)
        {
            this.StartRowIndex = 0;
            this.MyListView.CurrentPager.SetPageProperties(0, MaximumRows, false);

            BindGrid();
            NameValueCollection valueColl = new NameValueCollection();
            valueColl.Add(EntrySearchParameters._Sites, _allValue);
            valueColl.Add(EntrySearchParameters._Keywords, tbKeywordValue.Text);
            valueColl.Add(EntrySearchParameters._Language, ddlLanguages.SelectedValue);
            valueColl.Add(EntrySearchParameters._Catalog, ddlCatalogs.SelectedValue);
            valueColl.Add(EntrySearchParameters._EntryTypes, ddlEntryTypes.SelectedValue);
            valueColl.Add(EntrySearchParameters._AdvancedSearch, AdvancedTable.Visible.ToString());
            // Stores the market id value of the current order group alongside the filters.
            valueColl.Add(EntrySearchParameters._Market, this.CurrentOrderGroup.MarketId.Value);
            ManagementHelper.SetCookie(_catalogEntrySearchDialogCookieName, valueColl, DateTime.Now.AddDays(14));
        }
        
        private void BindGrid()
        {
            this.BindGrid(true);
        }
        
        /// <summary>
        /// The first attempt passes true; the retry passes false, so a second SearchException shows
        /// the failure message instead of retrying again.
        /// </summary>
        private void BindGrid(bool retryOnSearchException)
        {
            // Paging comes from ViewState: with 20 rows per page, the third page gives
            // StartingRecord 40 and RecordsToRetrieve 20.
            CatalogEntrySearchCriteria criteria = new CatalogEntrySearchCriteria();
            criteria.RecordsToRetrieve = MaximumRows;
            criteria.StartingRecord = StartRowIndex;

            if (ddlCatalogs.SelectedValue != _allValue)
            {
                criteria.CatalogNames.Add(ddlCatalogs.SelectedValue);
            }
            else
            {
                // CatalogNames must contain at least one catalog to pass search validation
                foreach (CatalogDto.CatalogRow row in CatalogContext.Current.GetCatalogDto().Catalog)
                {
                    criteria.CatalogNames.Add(row.Name);
                }
            }

            //Specific language or using Master
            if (ddlLanguages.SelectedValue != _allValue)
            {
                criteria.Locale = ddlLanguages.SelectedValue;
            }
            else
            {
                // With the "all" language selected, the locale falls back to the metadata context
                // language rather than being left unset.
                criteria.Locale = CatalogContext.MetaDataContext.Language;
            }

            // The entry type dropdown is not filled in this code; its values reach ClassTypes only
            // when the "all" item is not selected.
            if (ddlEntryTypes.SelectedValue != _allValue)
            {
                criteria.ClassTypes.Add(ddlEntryTypes.SelectedValue);
            }

            // Results are limited to the market of the order group being edited.
            criteria.MarketId = CurrentOrderGroup.MarketId;

            // The keyword is trimmed and stripped of special characters, so "red (shirt)*" becomes
            // "red shirt".
            criteria.SearchPhrase = RemoveInvalidCharacters(tbKeywordValue.Text.Trim());
            
            if (!String.IsNullOrEmpty(CurrentSortExpression))
            {
                criteria.Sort = new SearchSort(CurrentSortExpression, CurrentSortDirection == SortDirection.Descending);
            }

            try
            {
                // The search returns only key ids, and the entry DTOs are loaded in a second call;
                // with no ids an empty DTO is bound, while TotalResults still comes from the
                // search.
                ISearchResults searchRes = new SearchManager(Mediachase.Commerce.Core.AppContext.Current.ApplicationName).Search(criteria);
                int[] ids = searchRes.GetKeyFieldValues<int>();
                CatalogEntryDto entriesDto = new CatalogEntryDto();
                if (ids.Any())
                {
                    entriesDto = CatalogContext.Current.GetCatalogEntriesDto(ids, false, default(TimeSpan), new CatalogEntryResponseGroup(CatalogEntryResponseGroup.ResponseGroup.CatalogEntryInfo));
                }

                DataSource searchResults = new DataSource();
                searchResults.TotalResults = searchRes.TotalCount;
                searchResults.CatalogEntriesDto = entriesDto;

                // Rows are keyed by the entry Code column.
                MyListView.CurrentListView.PrimaryKeyId = "Code";
                MyListView.DataSource = searchResults;
                MyListView.DataBind();
                // A successful bind clears any error left by an earlier failure.
                lblErrorInfo.Text = string.Empty;
                lblErrorInfo.Visible = false;
            }
            catch (SearchException)
            {
                // On the first failure the user's keyword and dropdown values are saved, all
                // filters are reset to the broadest search, and one bind runs without retry. The
                // saved values are then restored so the form still shows what was entered. Any
                // exception from that retry bind is swallowed.
                if (retryOnSearchException)
                {
                    // Catalog search faild, do a retry.
                    string tbKeywordValueSave = tbKeywordValue.Text;
                    string catalogValueSave = ddlCatalogs.SelectedValue;
                    string languageValueSave = ddlLanguages.SelectedValue;
                    string entryTypesSave = ddlEntryTypes.SelectedValue;
                    tbKeywordValue.Text = String.Empty;
                    // The chained assignment sets all three dropdowns to the "all" value.
                    ddlCatalogs.SelectedValue = ddlLanguages.SelectedValue = ddlEntryTypes.SelectedValue = _allValue;

                    try
                    {
                        BindGrid(false);
                    }
                    catch
                    {
                        // this means we did not fully recover
                    }

                    // Restore search state
                    tbKeywordValue.Text = tbKeywordValueSave;
                    ddlCatalogs.SelectedValue = catalogValueSave;
                    ddlLanguages.SelectedValue = languageValueSave;
                    ddlEntryTypes.SelectedValue = entryTypesSave;
                    
                    lblErrorInfo.Text = UtilHelper.GetResFileString("{OrderStrings:Order_Search_FailAndRetry}");
                }
                else
                {
                    lblErrorInfo.Text = UtilHelper.GetResFileString("{OrderStrings:Order_Search_Fail}");
                }
                // The error label is shown in both branches, and UpdateDockTopSize later grows the
                // dock for it.
                lblErrorInfo.Visible = true;
            }
        }

        /// <summary>
        /// Specified list of chars should be filtered from search pumping.
        /// Remove them.
        /// </summary>
        private static string RemoveInvalidCharacters(string s)
        {
            // Each listed character is dropped wherever it appears and all others are kept in
            // order; the final trim removes spaces left at the edges, so "abc *" becomes "abc".
            StringBuilder sb = new StringBuilder();
            foreach (char ch in s)
            {
                switch (ch)
                {
                    case '\"':
                    case '~':
                    case '?':
                    case '&':
                    case '|':
                    case '!':
                    case '(':
                    case ')':
                    case '{':
                    case '}':
                    case '[':
                    case ']':
                    case '^':
                    case '+':
                    case ':':
                    case '*':
                    case '\\':
                        break;
                    default:
                        sb.Append(ch);
                        break;
                }
            }

            return sb.ToString().Trim();
        }
        #endregion

        #region CurrentListView_PagePropertiesChanging
        /// <summary>
        /// Changing fires before Changed, so the new page size and start index are in ViewState
        /// when the Changed handler calls BindGrid.
        /// </summary>
        private void CurrentListView_PagePropertiesChanging(object sender, PagePropertiesChangingEventArgs e)
        {
            MaximumRows = e.MaximumRows;
            StartRowIndex = e.StartRowIndex;
        }
        #endregion

        #region CurrentListView_PagePropertiesChanged
        /// <summary>
        /// Rebinds with the paging values the Changing handler just stored.
        /// </summary>
        private void CurrentListView_PagePropertiesChanged(object sender, EventArgs e)
        {
            BindGrid();
        }
        #endregion        

        #region CurrentListView_Sorting
        /// <summary>
        /// Stores the requested sort before the Sorted handler rebinds with it.
        /// </summary>
        private void CurrentListView_Sorting(object sender, ListViewSortEventArgs e)
        {
            CurrentSortExpression = e.SortExpression;
            CurrentSortDirection = e.SortDirection;
        }
        #endregion

        #region CurrentListView_Sorted
        /// <summary>
        /// Rebinds so the search runs again with the new SearchSort.
        /// </summary>
        private void CurrentListView_Sorted(object sender, EventArgs e)
        {
            BindGrid();
        }
        #endregion

        /// <summary>
        /// Keys of the context dictionary handed to IAdminContextControl.LoadContext.
        /// </summary>
        public const string SelectedEntryKey = "SelectedEntry";
        public const string DoInitializationKey = "DoInitialization";
        public const string CurrentOrderKey = "CurrentOrder";
        public const string SelectedCatalogKey = "SelectedCatalog";

        /// <summary>
        /// Entry info plus children and nodes; both ConfigureButton_Click and the postback reload
        /// in Page_Load fetch the entry with it.
        /// </summary>
        private static readonly CatalogEntryResponseGroup CatalogEntryResponseGroup_ExtendedInfo = new CatalogEntryResponseGroup(CatalogEntryResponseGroup.ResponseGroup.CatalogEntryInfo | CatalogEntryResponseGroup.ResponseGroup.Children | CatalogEntryResponseGroup.ResponseGroup.Nodes);

        #region ConfigureButton_Click
        /// <summary>
        /// Does nothing without a selected id. Otherwise it records the advanced table state, hides
        /// the search UI and shows the configuration UI. If the entry is missing or its control
        /// file does not exist, the panel stays empty and AddItemButton remains hidden.
        /// </summary>
        protected void ConfigureButton_Click(object sender, EventArgs e)
        {
            if (String.IsNullOrEmpty(this.SelectedEntryId.Value))
                return;

            AdvancedTableVisible = AdvancedTable.Visible;
            SearchTable.Visible = false;
            AdvancedTable.Visible = false;
            MyListView.Visible = false;
            CancelButton.Visible = false;
            ConfigureButton.Visible = false;
            // Called after hiding the advanced table so the dock shrinks to match.
            UpdateDockTopSize();

            EntryInfoBlock.Visible = true;
            ControlPanel.Visible = true;
            BackButton.Visible = true;

            Entry catalogEntry = _catalogService.Service.GetCatalogEntry(SelectedEntryId.Value, CatalogEntryResponseGroup_ExtendedInfo);
            if (catalogEntry != null)
            {
                SelectedEntryLabel.Text = catalogEntry.Name;

                string controlPath;

                // Supported entries use the shared CatalogEntry control; an unsupported entry type
                // named T maps to "~/Apps/Order/EntryTypes/T.ascx".
                if (CatalogEntry.EntryIsSupported(catalogEntry))
                    controlPath = "~/Apps/Order/EntryTypes/CatalogEntry.ascx";
                else
                    controlPath = String.Format(CultureInfo.InvariantCulture, "~/Apps/Order/EntryTypes/{0}.ascx", catalogEntry.EntryType);

                if (File.Exists(Server.MapPath(controlPath)))
                {
                    this.ControlName = controlPath;

                    // Clears any earlier control so the panel holds a single control at index 0,
                    // which AddItemButton_Click reads.
                    if (ControlPanel.Controls.Count > 0)
                    {
                        ControlPanel.Controls.Clear();
                    }

                    this.ControlName = controlPath;

                    System.Web.UI.Control control = LoadControl(this.ControlName);
                    ControlPanel.Controls.Add(control);

                    if (control is IAdminContextControl)
                    {
                        IDictionary context = new ListDictionary();
                        context.Add(SelectedEntryKey, catalogEntry);
                        context.Add(DoInitializationKey, true);
                        if (ddlCatalogs.SelectedValue != _allValue)
                        {
                            context.Add(SelectedCatalogKey, ddlCatalogs.SelectedValue);
                        }
                        ((IAdminContextControl)control).LoadContext(context);
                        // The add button appears only when the loaded control accepts context.
                        AddItemButton.Visible = true;
                    }
                }

            }
        }
        #endregion

        #region BackButton_Click
        /// <summary>
        /// Restores the advanced table state saved by ConfigureButton_Click and clears ControlName
        /// so the next Page_Load no longer recreates the child control.
        /// </summary>
        protected void BackButton_Click(object sender, EventArgs e)
        {
            AdvancedTable.Visible = AdvancedTableVisible;
            SearchTable.Visible = true;
            MyListView.Visible = true;
            CancelButton.Visible = true;
            ConfigureButton.Visible = true;
            UpdateDockTopSize();

            EntryInfoBlock.Visible = false;
            ControlPanel.Visible = false;
            BackButton.Visible = false;
            AddItemButton.Visible = false;
            this.ControlName = string.Empty;  
        }
        #endregion

        #region AddItemButton_Click
        /// <summary>
        /// Handles the Click event of the AddItemButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        protected void AddItemButton_Click(object sender, EventArgs e)
        {
            // Stops unless page validation passes and the panel's first control implements
            // IAdminTabControl; that control's SaveChanges runs with an empty dictionary before
            // any validation or save of the order.
            Page.Validate();
            if (!Page.IsValid)
                return;

            if (ControlPanel.Controls.Count <= 0 || !(ControlPanel.Controls[0] is IAdminTabControl))
            {
                return;
            }
            try
            {
                ((IAdminTabControl)ControlPanel.Controls[0]).SaveChanges(new ListDictionary());
                var workflowResult = default(WorkflowResults);
                IDictionary<ILineItem, IList<EPiServer.Commerce.Order.ValidationIssue>> issues = new Dictionary<ILineItem, IList<EPiServer.Commerce.Order.ValidationIssue>>();
                var warnings = new List<string>();
                // A serializable cart is loaded again through LoadCurrentOrderGroup after
                // SaveChanges, and that instance is validated and saved; workflowResult stays
                // null, so its warnings come from issues.
                if (this._currentOrderGroup is SerializableCart) // New serializable cart
                {
                    this._currentOrderGroup = this.LoadCurrentOrderGroup();
                    issues = OrderHelper.ValidateLineItems(this.CurrentOrderGroup);
                    this._orderRepository.Service.Save(this.CurrentOrderGroup);
                }
                else if (CurrentOrderGroup is Cart)
                {
                    // For a legacy cart with no resolved shipment, a new shipment is added to the
                    // first form, every line item of the form is added to it, and its warehouse
                    // code is taken from session.
                    var cart = CurrentOrderGroup as Cart;
                    if (CurrentShipment == null)
                    {
                        var form = cart.GetFirstForm();
                        var shipment = cart.CreateShipment();
                        // move all line items to new shipment
                        var lineItems = form.GetAllLineItems();
                        form.Shipments.Add(shipment);
                        foreach (var li in lineItems)
                        {
                            shipment.LineItems.Add(li);
                        }
                        shipment.WarehouseCode = Session["SelectedWarehouseForAddedEntry"] as string;
                    }

                    workflowResult = this.ValidateOrderGroup(cart, warnings);

                    // In the shopping cart view the cart is saved through the order repository;
                    // otherwise AcceptChanges persists it.
                    if (this.CommandViewName.Equals("ShoppingCart-ObjectView"))
                    {
                        this._orderRepository.Service.Save(this.CurrentOrderGroup);
                    }
                    else
                    {
                        cart.AcceptChanges();
                    }

                }
                else
                {
                    // Any other order group is cast to OrderGroup and only validated here, with no
                    // save in this method.
                    workflowResult = this.ValidateOrderGroup(CurrentOrderGroup as OrderGroup, warnings); // Old non-serializable cart
                }

                // Old non-serializable cart
                if (workflowResult != null)
                {
                    warnings.AddRange(OrderGroupWorkflowManager.GetWarningsFromWorkflowResult(workflowResult));
                }
                else if (issues.Any())
                {
                    // CurrentOrderGroup is a serializable cart
                    warnings.AddRange(OrderHelper.GetValidationMessages(issues));
                }

                var navigateToUrl = string.Empty;
                // With a next command, warnings are shown as one comma-separated status message
                // and the command's string form becomes the URL the frame navigates to on close.
                if (!String.IsNullOrEmpty(CommandName))
                {
                    var navNextCommandParams = new CommandParameters(CommandName);
                    navNextCommandParams.CommandArguments = new Dictionary<string, string>();

                    if (warnings.Any())
                    {
                        CommandHandlerHelper.ShowStatusMessage(string.Join(", ", warnings), CommandManager.GetCurrent(this.Page)); 
                    }
                    
                    navigateToUrl = navNextCommandParams.ToString();
                }
                
                // The frame is closed whether or not a command was given, with an empty URL when
                // none was.
                CommandHandler.RegisterCloseOpenedFrameScript(this.Page, navigateToUrl, true);
            }
            catch (Exception ex)
            {
                // Single quotes and newlines are escaped so the message fits inside the
                // single-quoted JavaScript alert string.
                string escapedMessage = ex.Message.Replace("'", "\\'").Replace(Environment.NewLine, "\\n");
                ClientScript.RegisterStartupScript(Page, GetType(), "__AddNewLineItemError", string.Format("alert('{0}{1}');", "Operation failed.\\nError: ", escapedMessage), true);
            }
        }

        /// <summary>
        /// An id above zero loads by view name: a payment plan, a cart through the repository when
        /// serialized carts are on, or otherwise a cart or purchase order through OrderHelper.
        /// Without one, a new order group object comes from the session, first for the parent order
        /// and return form when ParentOrderGroupId is positive, otherwise with OrderGroupId and
        /// form id 0.
        /// </summary>
        private IOrderGroup LoadCurrentOrderGroup()
        {
            IOrderGroup orderGroup = null;
            if (OrderGroupId > 0)
            {
                switch (this.CommandViewName)
                {
                    case "PaymentPlan-ObjectView":
                        orderGroup = OrderHelper.GetPaymentPlanById(this.OrderGroupId);
                        break;
                    case "ShoppingCart-ObjectView": // Could be serializable cart
                        { 
                        if (this._featureSwitch.Service.IsSerializedCartsEnabled())
                            {
                                orderGroup = this._orderRepository.Service.Load<ICart>(this.OrderGroupId);
                            }
                            else
                            {
                                orderGroup = OrderHelper.GetShoppingCartById(OrderGroupId); // PurchaseOrder or cart (old non-serialized)
                            }
                        }
                        break;
                    default:
                        orderGroup = OrderHelper.GetPurchaseOrderById(this.OrderGroupId); // PurchaseOrder or cart (old non-serialized)
                        break;
                }
            }
            else
            {
                if (ParentOrderGroupId > 0)
                {
                    orderGroup = OrderSessionManager.GetNewOrderGroupObject(this.ParentOrderGroupId, this.ReturnFormId);
                }
                if (orderGroup == null)
                {
                    orderGroup = OrderSessionManager.GetNewOrderGroupObject(this.OrderGroupId, 0);
                }
            }

            return orderGroup;
        }

        /// <summary>
        /// Records each line item's quantity, prices every item whose list price is zero, and runs
        /// the validate workflow for Cart or the prepare workflow otherwise. If the workflow
        /// produced warnings, items whose quantity changed are priced again; for example, line item
        /// 7 reduced from 3 to 1 is priced for quantity 1.
        /// </summary>
        private WorkflowResults ValidateOrderGroup(OrderGroup orderGroup, IList<string> warnings)
        {
            var orderGroupIncludingSerializableCart = orderGroup as IOrderGroup;
            // save list of quantities requested in request to use with inventory service
            var quantities = new Dictionary<int, decimal>();
            WorkflowResults results = null;
            foreach (var li in orderGroup.OrderForms.SelectMany(item => item.LineItems))
            {
                // Quantities are keyed by LineItemId, and Dictionary.Add throws if the same id
                // appears twice across forms.
                quantities.Add(li.LineItemId, li.Quantity);
            }
            // get LineItems that do not have assigned price
            foreach (var lineItem in orderGroup.OrderForms.SelectMany(item => item.LineItems).Where(item => item.ListPrice == decimal.Zero))
            {
                this.ValidateOrUpdateLineItemListPrice(orderGroupIncludingSerializableCart, lineItem, warnings);
            }

            // Old non-serializable cart
            if (orderGroupIncludingSerializableCart is Cart)
            {
                results = OrderGroupWorkflowManager.RunWorkflow((OrderGroup)orderGroupIncludingSerializableCart, OrderGroupWorkflowManager.CartValidateWorkflowName);
            }
            else
            {
                results = OrderGroupWorkflowManager.RunWorkflow((OrderGroup)orderGroupIncludingSerializableCart, OrderGroupWorkflowManager.CartPrepareWorkflowName, false);
            }

            // check for changes in the listed prices in the workflow
            if (OrderGroupWorkflowManager.GetWarningsFromWorkflowResult(results).Any())
            {
                foreach (var lineItem in orderGroup.OrderForms.SelectMany(item => item.LineItems))
                {
                    if (quantities.ContainsKey(lineItem.LineItemId) && quantities[lineItem.LineItemId] != lineItem.Quantity)
                    {
                        this.ValidateOrUpdateLineItemListPrice(orderGroupIncludingSerializableCart, lineItem, warnings);
                    }
                }
            }

            return results;
        }

        /// <summary>
        /// Looks up the price for the order's market, currency and customer and the item's code and
        /// quantity; a found price replaces ListPrice, while a missing one leaves it unchanged and
        /// adds a warning naming the item and market.
        /// </summary>
        private void ValidateOrUpdateLineItemListPrice(IOrderGroup orderGroup, LineItem lineItem, IList<string> warnings)
        {
            var price = OrderHelper.GetLineItemPrice(orderGroup.MarketId, orderGroup.Currency, lineItem.Code, lineItem.Quantity, orderGroup.CustomerId);
            if (price != null)
            {
                lineItem.ListPrice = price.Money.Amount;
            }
            else
            {
                warnings.Add("The " + lineItem.DisplayName + " item is not available in " + orderGroup.MarketName);
            }
        }

        /// <summary>
        /// Creates the line item's issue list on first use and appends the issue only if Contains
        /// does not already find it, so duplicates are not added twice.
        /// </summary>
        private void AddValidationIssues(IDictionary<ILineItem, IList<EPiServer.Commerce.Order.ValidationIssue>> issues, ILineItem lineItem, EPiServer.Commerce.Order.ValidationIssue issue)
        {
            if (!issues.ContainsKey(lineItem))
            {
                issues.Add(lineItem, new List<EPiServer.Commerce.Order.ValidationIssue>());
            }
            if (!issues[lineItem].Contains(issue))
            {
                issues[lineItem].Add(issue);
            }
        }

        #endregion
    }
}
