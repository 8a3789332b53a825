/*
 * Quick search box. On first load it fills a dropdown with popular search phrases from
 * QuickSearchController. Clicking the button or choosing a dropdown entry runs DoSearch, which
 * records the phrase as popular and redirects to the start page's search result page with the
 * phrase in the "search" query parameter. Empty text, or text equal to a translated placeholder
 * label, redirects back to the current URL instead.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI.WebControls;
using EPiServer.Business.Commerce.Welvoria.Controllers;
using EPiServer.Business.Commerce.Welvoria.Extensions;
using EPiServer.Business.Commerce.Tags;
using EPiServer.Core;
using EPiServer.Web.WebControls;

namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Static
{
    //--------------------------------------------------------------
    //  Description // This is default user control QuickSearch.
    //--------------------------------------------------------------
    public class QuickSearch : ControlBase
    {
        #region _Fields

        public const int Default_Number_Of_Item = 15;
        public const int Default_Item_Length = 30;
        public const string Search_Query_String = "search";

        protected Panel SearchPanel;
        protected DropDownList PopularSearches;
        protected TextBox SearchText;
        protected Button SearchSubmitButton;

        private readonly QuickSearchController controller = new QuickSearchController();

        /// <summary>
        /// A value of zero or less falls back to Default_Number_Of_Item (15) when the dropdown is
        /// bound.
        /// </summary>
        public int MaxNumberOfItem { get; set; }

        /// <summary>
        /// A value of zero or less falls back to Default_Item_Length (30); it limits only the
        /// displayed text, not the item value.
        /// </summary>
        public int ItemMaxLength { get; set; }

        #endregion

        #region _Properties

        protected string SearchResultPagePath
        {
            get
            {
                // The search result page link is read from the start page, not from the current
                // page.
                var searchResultPageRef = StartPageData["SearchResultPageLink"] as PageReference;
                return searchResultPageRef.GetFriendlyPageLink();
            }
        }

        #endregion

        #region _Events

        //--------------------------------------------------------------
        //  Description // The Page LOAD event.
        //--------------------------------------------------------------
        protected void Page_Load(object sender, EventArgs e)
        {
            // Binding only on first load keeps the posted selection, so SelectedIndexChanged can
            // fire and read it.
            if (!IsPostBack)
            {
                BindPopularSearches();
            }
        }

        //--------------------------------------------------------------
        //  Description // Bind the popular search phrases onto dropdown list control.
        //-------------------------------------------------------------
        private void BindPopularSearches()
        {
            var tags = controller.GetPopularSearchPhrases(MaxNumberOfItem > 0 ? MaxNumberOfItem : Default_Number_Of_Item).ToList();
            // InsertDefaultItemAtFirst puts an entry ahead of the phrases. Each item shows
            // tag.Name passed through ToShorten with the length limit, but keeps the full name as
            // its value, so the full phrase is what gets searched.
            var listItems = controller.InsertDefaultItemAtFirst(tags).Select(tag => new {
                                                        Name = tag.Name.ToShorten(ItemMaxLength > 0 ? ItemMaxLength : Default_Item_Length, true),
                                                        Code = tag.Name });

            PopularSearches.DataSource = listItems;
            PopularSearches.DataTextField = "Name";
            PopularSearches.DataValueField = "Code";
            PopularSearches.DataBind();
        }

        //--------------------------------------------------------------
        //  Description // Performs the search and redirects to the search result page.
        //--------------------------------------------------------------
        private void DoSearch(string searchText)
        {
            var currentUrl = Request.Url.ToString();
            // Response.Redirect(string) ends the response, so each early redirect stops DoSearch
            // before the later steps run.
            if (String.IsNullOrWhiteSpace(searchText))
            {
                Response.Redirect(currentUrl);
            }

            var searchPhrase = searchText.Trim();
            // Text equal to either translated label, in any letter case, is treated like empty
            // input and is neither stored nor searched.
            if (searchPhrase.Equals(Translate("/Welvoria/Home/PopularSearches"), StringComparison.OrdinalIgnoreCase))
            {
                Response.Redirect(currentUrl);
            }
            if (searchPhrase.Equals(Translate("/Welvoria/Home/DefaultSearchText"), StringComparison.OrdinalIgnoreCase))
            {
                Response.Redirect(currentUrl);
            }

            // Only trimmed phrases that passed the checks above are recorded.
            controller.AddPopularSearchPhrase(searchPhrase);

            // The phrase is URL-encoded before it is added, so "red shoes" goes into the query as
            // search=red+shoes.
            var searchResultPageUrl = UriSupport.AddQueryString(SearchResultPagePath, Search_Query_String, HttpUtility.UrlEncode(searchPhrase));
            Response.Redirect(searchResultPageUrl);
        }

        #endregion

        #region _Event Handlers

        //--------------------------------------------------------------
        //  Description // The BUTTON event.
        //--------------------------------------------------------------
        protected void SearchSubmitButton_Click(object sender, EventArgs e)
        {
            DoSearch(SearchText.Text.Trim());
        }

        //--------------------------------------------------------------
        //  Description // The DROPDOWNLIST event.
        //--------------------------------------------------------------
        protected void PopularSearches_SelectedIndexChanged(object sender, EventArgs e)
        {
            var searchText = PopularSearches.SelectedItem.Value;
            DoSearch(searchText);
        }

        #endregion

    }
}
