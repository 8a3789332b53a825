/*
 * Deletes catalog nodes and entries selected in a list view, checking the user's catalog
 * permissions for each item. The security scope includes the catalog owner. The catalog id comes
 * from the query string and is passed along when a node is removed together with its entries. Each
 * selected key carries an id and a class type, and the type decides between node deletion and
 * entry deletion.
 */
using EPiServer.Security;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Manager.Apps.Core.CommandHandlers.Common;
using Mediachase.Commerce.Manager.Apps_Code.Order;
using Mediachase.Commerce.Security;
using Mediachase.Web.Console.Common;
using Mediachase.Web.Console.Controls;
using System;

namespace Mediachase.Commerce.Manager.Apps.Catalog.CommandHandlers
{
    /// <summary>
    /// Summary description for DeleteSelectedItemsHandler
    /// </summary>
    public class DeleteSelectedItemsHandler:CalretecListViewSelectionHandlerBase
    {
        #region GetSecurityScope
        /// <summary>
        /// Gets the security scope.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="element">The element.</param>
        /// <returns></returns>
        protected override SecurityScope GetSecurityScope(object sender, object element)
        {
            return CatalogOwnerHelper.GetSecurityScopeWithCatalogOwner(sender, element);
        }
        #endregion

        #region ProcessSelectedItems
        /// <summary>
        /// Processes the selected items.
        /// </summary>
        /// <param name="items">The items.</param>
        protected override void ProcessSelectedItems(string[] items)
        {
			// Read once before the loop, so the same catalog id is used for every node deleted.
			int catalogid = ManagementHelper.GetIntFromQueryString("catalogid");

			for (int i = 0; i < items.Length; i++)
			{
				string[] pkid = CalretecListView.GetPrimaryKeyIdStringItems(items[i]);

				if (pkid != null)
				{
                    int id = int.Parse(pkid[0]);
					string classType = pkid[1];

					// Ids of zero or below are skipped without error.
					if (id > 0)
					{
						// Rows of type "LevelUp" are deleted the same way as "Node" rows, and both
						// comparisons ignore case.
						if (String.Equals(classType, "Node", System.StringComparison.OrdinalIgnoreCase) || String.Equals(classType, "LevelUp", System.StringComparison.OrdinalIgnoreCase))
						{
						    // The node-delete permission is checked before each node is deleted,
						    // and entries are checked against the separate entry-delete permission
						    // below.
						    EPiServer.Security.PrincipalInfo.Current.ValidatePermission(permission => permission.Catalog.NodeDelete);
							CatalogContext.Current.DeleteCatalogNodeAndEntries(id, catalogid);
						}
						else
						{
                            EPiServer.Security.PrincipalInfo.Current.ValidatePermission(permission => permission.Catalog.EntryDelete);
							// Bundles and packages are deleted with false as the second argument,
							// while every other entry type is deleted with true.
							if (String.Equals(classType, "Bundle", System.StringComparison.OrdinalIgnoreCase) || String.Equals(classType, "Package", System.StringComparison.OrdinalIgnoreCase))
								CatalogContext.Current.DeleteCatalogEntry(id, false);
							else
								CatalogContext.Current.DeleteCatalogEntry(id, true);
						}
					}
				}
			}
        }
        #endregion
    }
}
