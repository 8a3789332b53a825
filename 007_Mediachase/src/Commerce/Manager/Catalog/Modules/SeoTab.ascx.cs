/*
 * Edits the SEO title, keywords, description and URL segment of a catalog item's row and writes
 * them back. The host either sets Row directly or lets LoadContext take it from the context, and
 * Row must be set before DataBind, which fills the text boxes from it. Two server validators check
 * the URL text: one against the configured valid characters, one for uniqueness among other
 * entries and nodes in the tab's language. SaveChanges writes the boxes into the context's row,
 * not into Row.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web.UI;
using System.Web.UI.WebControls;
using EPiServer.ServiceLocation;
using EPiServer.Web;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Commerce.Catalog.Managers;
using Mediachase.Commerce.Manager.Catalog;
using Mediachase.Data.Provider.Internal.Extensions;
using Mediachase.Web.Console.BaseClasses;
using Mediachase.Web.Console.Interfaces;
using Resources;

namespace Mediachase.Commerce.Manager.Catalog.Modules
{
	public class SeoTab : BaseUserControl, IAdminTabControl, IDynamicParamControl
    {
        private DataRow _dataRow;
        private string _languageCode;
        /// <summary>
        /// Shared by all instances and built once, on first use, from the configured valid URL
        /// characters; later changes to those options are not picked up.
        /// </summary>
        private static Regex _urlRegex;

        protected Label Label1;
        protected TextBox Title;
        protected RegularExpressionValidator RegularExpressionValidator3;
        protected Label Label10;
        protected TextBox UrlText;
        protected CustomValidator UrlValidator;
        protected RegularExpressionValidator RegularExpressionValidator2;
        protected CustomValidator duplicateUrlCheck;
        protected Label Label9;
        protected TextBox Description;
        protected RegularExpressionValidator description_validation;
        protected Label Label11;
        protected TextBox Keywords;
        protected RegularExpressionValidator RegularExpressionValidator1;

        public DataRow Row
        {
            set { _dataRow = value; }
            get { return _dataRow; }
        }

        public string LanguageCode
        {
            get { return _languageCode; }
            set { _languageCode = value; }
        }

        private static Regex UrlRegex
        {
            get
            {
                if (_urlRegex == null)
                {
                    var urlOptions = ServiceLocator.Current.GetInstance<UrlSegmentOptions>();
                    // For example, if ValidCharacters were "a-z0-9-", the pattern would be
                    // ^[a-z0-9-]+$: "red-shoes" matches, while "red shoes" fails on the space; an
                    // empty string also fails because of the +.
                    _urlRegex = new Regex("^[" + urlOptions.ValidCharacters + "]+$", RegexOptions.Compiled);
                }

                return _urlRegex;
            }
        }
			
		protected void Page_Load(object sender, EventArgs e)
		{}

        private void BindForm()
        {
            if (Row != null)
            {
                // A DBNull column gives an empty string here, so missing values show as empty
                // boxes.
                Title.Text = Row["Title"].ToString();
                Keywords.Text = Row["Keywords"].ToString();
                Description.Text = Row["Description"].ToString();
                UrlText.Text = Row["Uri"].ToString();
            }
        }

        public override void DataBind()
        {
            base.DataBind();
            // Runs after base.DataBind, so the boxes end up holding the row's values.
            BindForm();
        }

        /// <summary>
        /// Returns 0 both when there is no row and when the column is null; otherwise it parses the
        /// column's text.
        /// </summary>
        private int GetIdFromRow(string idColumnName)
        {
            if (Row == null)
            {
                return 0;
            }

            if (Row[idColumnName] != DBNull.Value)
            {
                return int.Parse(Row[idColumnName].ToString());
            }
            
            return 0;
        }

        public void SeoUrlValidatorCheck(object sender, ServerValidateEventArgs args)
        {
            var url = UrlText.Text;

            args.IsValid = UrlRegex.IsMatch(url);

            if (!args.IsValid)
            {
                // The message names the offending characters instead of the whole URL.
                UrlValidator.ErrorMessage = GenerateInvalidUrlMessage(url);
            }
        }

        public void SeoUrlCheck(object sender, ServerValidateEventArgs args)
        {
            // Editing a node leaves the entry id at 0, and editing an entry leaves the node id at
            // 0, so every match of the other kind counts as a clash.
            var catalogNodeId = GetIdFromRow("CatalogNodeId");
            var catalogEntryId = GetIdFromRow("CatalogEntryId");
            var seoUrl = UrlText.Text;
            if (!String.IsNullOrWhiteSpace(seoUrl))
            {
	            // Matches with the edited item's own id are ignored, so an item keeping its
	            // current URI is not reported as a duplicate of itself.
	            var entryFound = CatalogContext.Current.GetCatalogEntryByUriDto(seoUrl, LanguageCode).CatalogEntry.Any(i => !(i.CatalogEntryId.Equals(catalogEntryId)));
                var nodeFound = CatalogContext.Current.GetCatalogNodeDto(seoUrl, LanguageCode).CatalogNode.Any(i => !(i.CatalogNodeId.Equals(catalogNodeId)));
                args.IsValid = !entryFound && !nodeFound;
            }
            else
            {
                // An empty URL passes this check; the character check is handled by the other
                // validator.
                args.IsValid = true;
            }
        }

        /// <summary>
        /// Takes the SEO row the tab edits from the context ("CatalogItemSeoRow") when its host
        /// has not set one.
        /// </summary>
        public void LoadContext(IDictionary context)
        {
            // A Row set by the host wins over the context's row.
            if (Row == null)
                Row = context["CatalogItemSeoRow"] as DataRow;
        }

        public void SaveChanges(IDictionary context)
        {
            DataRow row = (DataRow)context["CatalogItemSeoRow"];

            row["Keywords"] = Keywords.Text.NullIfEmpty();
            // The language is always stamped on the row, even if no field changed.
            row["LanguageCode"] = this.LanguageCode;
            row["Description"] = Description.Text.NullIfEmpty();
            // An empty box keeps the row's previous URI instead of clearing it.
            if(!string.IsNullOrEmpty(UrlText.Text))
            {
                row["Uri"] = UrlText.Text;
            }
            row["Title"] = Title.Text.NullIfEmpty();
        }

        /// <summary>
        /// Each character is tested alone against the full pattern, and Distinct keeps them in
        /// first-seen order: with letters valid, "a b?c" gives " ,?".
        /// </summary>
        private string GenerateInvalidUrlMessage(string url)
        {
            // build the set of invalid characters in the url
            var invalidChars = url.Where(c => !UrlRegex.IsMatch(c.ToString())).Distinct();

            // join the invalid characters into a comma separated string
            var invalidUrlCharacters = String.Join(",", invalidChars);

            // format the error message
            return String.Format(Resources.CatalogStrings.Invalid_Url_Characters, invalidUrlCharacters);
        }
	}
}
