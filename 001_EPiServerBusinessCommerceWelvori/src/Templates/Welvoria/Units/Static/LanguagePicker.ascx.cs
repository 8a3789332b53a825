/*
 * A language dropdown for the current page. On the first load it lists the page's language codes
 * with their display names and preselects the page's language. On change it asks the controller
 * for the page's absolute link in the chosen language, keeping the query string and the page's
 * link address, and redirects there. The hidden hashTag field's fragment is appended to the
 * redirect address.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using EPiServer.Business.Commerce.Welvoria.Controllers;
using EPiServer.Core;

namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Static
{
    public partial class LanguagePicker : ControlBase
    {
        /// <summary>
        /// The controller receives three delegates: URL resolution, external URL conversion and the
        /// language branch lookup for a page.
        /// </summary>
        private readonly LanguagePickerController _languageController = new LanguagePickerController(UriSupport.AbsoluteUrlBySettings, EPiServer.Global.UrlRewriteProvider.ConvertToExternal, DataFactory.Instance.GetLanguageBranches);

        protected DropDownList LanguageList;
        protected HtmlInputHidden hashTag;

        protected void Page_Load (object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // Each code becomes an item whose text is its display name and whose value is the
                // code.
                LanguageList.DataSource =
                    from code in _languageController.GetAllLanguageCodes(CurrentPage.PageLink)
                    select new {Name = LanguagePickerController.GetDisplayName(code), Value = code};
                LanguageList.DataTextField = "Name";
                LanguageList.DataValueField = "Value";
                // Preselects the language the current page is shown in.
                LanguageList.SelectedValue = CurrentPage.LanguageID;
                LanguageList.DataBind();
            }
        }

        protected void LanguageList_SelectedIndexChanged (object sender, EventArgs e)
        {
            var linkFrom = _languageController.GetAbsoluteLink(CurrentPage.PageLink, Request.QueryString,
                LanguageList.SelectedItem.Value, CurrentPage.LinkURL);
            // Invariant culture keeps the joined address free of culture-specific formatting, and
            // the fragment from the hidden field is appended.
            Response.Redirect(UriSupport.ResolveUrlBySettings(string.Format(CultureInfo.InvariantCulture, "{0}{1}", linkFrom, hashTag.Value)));
        }
    }
}
