/*
 * Supports detail page rendering in three ways: it finds an entry display template's path in the
 * commerce database, hands an entry code to a context-aware user control, and picks an entry's SEO
 * row for a language. The instance members use a data loader, connection string and application
 * id. The parameterless constructor takes these from the running commerce application, and the
 * other constructor accepts them directly.
 */
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Commerce.Catalog.Managers;
using Mediachase.Commerce.Core;
using Mediachase.Commerce.Engine;
using Mediachase.Data.Provider;
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Web.UI;
using AppContext = Mediachase.Commerce.Core.AppContext;

namespace EPiServer.Business.Commerce.Welvoria.Controllers
{
    public class DetailPageRenderController
    {
        Func<DataCommand, DataResult> _loadDataSet;
        string _connectionString;
        Guid _applicationID;

        public DetailPageRenderController()
        {
            _loadDataSet = DataService.LoadDataSet;
            _connectionString = CoreConfiguration.Instance.Connection.AppDatabase;
            _applicationID = AppContext.Current.ApplicationId;
        }

        public DetailPageRenderController(Func<DataCommand, DataResult> loadDataSet, string connectionString, Guid applicationId)
        {
            _loadDataSet = loadDataSet;
            _connectionString = connectionString;
            _applicationID = applicationId;
        }

        /// <summary>
        /// Controls that do not implement IContextUserControl are left untouched; others receive a
        /// dictionary holding the code under the key "Code".
        /// </summary>
        public static void LoadContextToControl(Control ctrl, string code)
        {
            IContextUserControl control = ctrl as IContextUserControl;
            if (control != null)
            {
                IDictionary value = new ListDictionary { { "Code", code } };
                control.LoadContext(value);
            }
        }
        /// <summary>
        /// Returns null for a null or empty name, and an empty string when no row matches.
        /// </summary>
        public string GetTemplatePath(string templateName)
        {
            if (string.IsNullOrEmpty(templateName))
            {
                return null;
            }
            using (DataSet set = new DataSet())
            {
                set.DataSetName = "DisplayTemplates";
                set.Locale = CultureInfo.InstalledUICulture;

                // Calls the cms_TemplatesLoadById procedure for this application with TemplateId 0
                // and fills the local DataSet, which is disposed when the method ends.
                DataCommand dataCommand = new DataCommand
                {
                    ConnectionString = _connectionString,
                    CommandText = "[cms_TemplatesLoadById]",
                    CommandType = CommandType.StoredProcedure,
                    Parameters = new DataParameters
                                    {
                                        new DataParameter("ApplicationId", _applicationID, DataParameterType.UniqueIdentifier),
                                        new DataParameter("TemplateId", 0, DataParameterType.Int)
                                    },
                    DataSet = set
                };
                DataResult result = _loadDataSet(dataCommand);


                string templatePath = string.Empty;
                foreach (DataRow row in result.DataSet.Tables[0].Rows)
                {
                    // The first row wins if its Name equals the requested name and its
                    // TemplateType is "entry", both compared ignoring case; a matching name with
                    // another type is skipped.
                    if (templateName.Equals(row["Name"].ToString(), StringComparison.OrdinalIgnoreCase) && "entry".Equals(row["TemplateType"].ToString(), StringComparison.OrdinalIgnoreCase))
                    {
                        templatePath = row["Path"] == null ? string.Empty : row["Path"].ToString();
                        break;
                    }
                }
                return templatePath;
            }
        }

        /// <summary>
        /// Gives null for a null entry or when no SEO row's LanguageCode matches languageBranch
        /// ignoring case; with several matches, the first in row order is returned.
        /// </summary>
        public static CatalogEntryDto.CatalogItemSeoRow GetSearchItemByCurrentLanguage(CatalogEntryDto entry, string languageBranch)
        {
            if (entry == null)
            {
                return null;
            }

            return (from item in entry.CatalogItemSeo
                    where item.LanguageCode.Equals(languageBranch, StringComparison.OrdinalIgnoreCase)
                    select item).FirstOrDefault();
        }
    }
}
