/*
 * Backs script-callable lookups of catalog entries. Each web method sends a contains-style pattern
 * built from the typed text to the catalog context, then turns the first rows of the returned
 * dataset into "name|id" strings. The two methods differ only in the entry type they pass,
 * "Variation" or an empty string, and share no state.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.Services;
using System.Web.Services.Protocols;

using System.Web.Script.Services;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Catalog.Dto;


namespace Mediachase.Commerce.Manager
{
    [WebService(Namespace = "http://catalog.example/calretec50")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.Web.Script.Services.ScriptService]
    public class EntrySearchService : System.Web.Services.WebService
    {
        public EntrySearchService() {
        }

        #region Web Methods
        [WebMethod]
        public string[] GetVariationList(string prefixText, int count)
        {
            // A count of 0 is read as no limit given, so at most 10 suggestions come back.
            if (count == 0)
            {
                count = 10;
            }

            // Wrapping the text in % makes it match anywhere in the name; for example, prefixText
            // "red" becomes "%red%".
            CatalogEntryDto dto = CatalogContext.Current.GetCatalogEntriesDto(string.Format("%{0}%", prefixText), "Variation");

            List<string> dataToBind = new List<string>(count);
            int i = 0;

            foreach (CatalogEntryDto.CatalogEntryRow row in dto.CatalogEntry)
            {
                String name = row.Name;
                // Any pipe in the name becomes '-' so the only pipe left is the separator; for
                // example, name "A|B" with id 7 gives "A-B|7".
                name = name.Replace('|', '-'); //Characters like | do not transfer well back to here
                dataToBind.Add(string.Format("{0}|{1}", name, row.CatalogEntryId));

                i++;

                // Stops once count items are added, and fewer rows just return fewer items.
                if (i == count)
                    break;
            }

            return dataToBind.ToArray();
        }

        [WebMethod]
        public string[] GetEntryList(string prefixText, int count)
        {
            if (count == 0)
            {
                count = 10;
            }

            // Same lookup as GetVariationList, but with an empty entry type instead of
            // "Variation".
            CatalogEntryDto dto = CatalogContext.Current.GetCatalogEntriesDto(string.Format("%{0}%", prefixText), string.Empty);

            List<string> dataToBind = new List<string>(count);
            int i = 0;

            foreach (CatalogEntryDto.CatalogEntryRow row in dto.CatalogEntry)
            {
                String name = row.Name;
                name = name.Replace('|', '-'); //Characters like | do not transfer well back to here
                dataToBind.Add(string.Format("{0}|{1}", name, row.CatalogEntryId));

                i++;

                if (i == count)
                    break;
            }

            return dataToBind.ToArray();
        }
        #endregion
    }
}
