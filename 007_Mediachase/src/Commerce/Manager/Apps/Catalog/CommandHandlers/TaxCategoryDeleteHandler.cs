/*
 * Deletes the tax categories selected in a list view. For each parsed primary key it loads the
 * category, copies the dataset, marks the first row deleted and saves the copy through
 * CatalogTaxManager.
 */
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Commerce.Catalog.Managers;
using Mediachase.Commerce.Manager.Apps.Core.CommandHandlers.Common;
using Mediachase.Web.Console.Controls;

namespace Mediachase.Commerce.Manager.Apps.Catalog.CommandHandlers
{
    /// <summary>
    /// Summary description for TaxCategoryDeleteHandler
    /// </summary>
    public class TaxCategoryDeleteHandler : CalretecListViewSelectionHandlerBase
    {
        #region ProcessSelectedItems
        /// <summary>
        /// Processes the selected items.
        /// </summary>
        /// <param name="items">The items.</param>
        protected override void ProcessSelectedItems(string[] items)
        {
            for (int i = 0; i < items.Length; i++)
            {
                string[] pkid = CalretecListView.GetPrimaryKeyIdStringItems(items[i]);

                if (pkid != null)
                {
                    // Only the first element of the key is used, parsed as an integer id, so a
                    // non-numeric key throws from int.Parse.
                    CatalogTaxDto dstemp = (CatalogTaxDto)CatalogTaxManager.GetTaxCategoryByTaxCategoryId(int.Parse(pkid[0])).Copy();
                    if (dstemp != null)
                    {
                        // When the lookup finds no category the table is empty, and the item is
                        // skipped without saving.
                        if (dstemp.TaxCategory.Count > 0)
                        {
                            dstemp.TaxCategory[0].Delete();
                            // save
                            CatalogTaxManager.SaveTaxCategory(dstemp);
                        }
                    }
                }
            }
        }
        #endregion
    }
}
