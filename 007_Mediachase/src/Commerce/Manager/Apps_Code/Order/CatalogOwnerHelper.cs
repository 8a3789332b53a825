/*
 * Finds the owner key of a catalog from a console command's arguments, either to build a customer
 * security scope or to list owners of the rows checked in a grid. The public GetCatalogOwner reads
 * the catalog id from the grid page's query string, or else an explicit Owner argument, and the
 * private int overload loads that catalog and parses its Owner field. PrimaryKeyId.Empty stands
 * for no owner throughout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using Mediachase.BusinessFoundation;
using Mediachase.BusinessFoundation.Data;
using Mediachase.Commerce.Customers.Security;
using Mediachase.Commerce.Catalog.Managers;
using Mediachase.Commerce.Security;
using Mediachase.Web.Console.Controls;
using Mediachase.Web.Console.Common;
using Mediachase.Commerce.Catalog.Dto;


namespace Mediachase.Commerce.Manager.Apps_Code.Order
{
    public static class CatalogOwnerHelper
    {
        /// <summary>
        /// Returns null rather than an empty scope when no owner is found; the scope is built with
        /// an empty identity and only its Owner set.
        /// </summary>
        public static SecurityScope GetSecurityScopeWithCatalogOwner(object sender, object element)
        {
            PrimaryKeyId ownerId = GetCatalogOwner(sender, element);
            CustomerSecurityScope result = null;
            if (ownerId != PrimaryKeyId.Empty)
            {
                result = new CustomerSecurityScope(string.Empty);
                result.Owner = ownerId.ToString();
            }
            return result;

        }

        /// <summary>
        /// Yields lazily, one owner per checked row, taking the first primary key item of each row
        /// as an integer catalog id; rows whose key items are null are skipped. The element must be
        /// CommandParameters carrying a GridId.
        /// </summary>
        public static IEnumerable<PrimaryKeyId> GetSelectedCatalogsOwners(object sender, object element)
        {
            string gridId = ((CommandParameters)element).CommandArguments["GridId"];
            foreach (string item in CalretecListView.GetCheckedCollection(((Control)sender).Page, gridId))
            {
                string[] keyValues = CalretecListView.GetPrimaryKeyIdStringItems(item);
                if (keyValues != null)
                    yield return GetCatalogOwner(Convert.ToInt32(keyValues.First()));
            }
        }

        public static PrimaryKeyId GetCatalogOwner(object sender, object element)
        {
            PrimaryKeyId ownerId = PrimaryKeyId.Empty;
            CommandParameters arguments = element as CommandParameters;
            // With a GridId, the catalog comes from the page's catalogid query value, not from the
            // grid rows.
            if (arguments != null && arguments.CommandArguments.ContainsKey("GridId"))
            {
                string gridId = arguments.CommandArguments["GridId"];
                CalretecListView ctrl = ManagementHelper.GetControlFromCollection<CalretecListView>(((Control)sender).Page.Controls, gridId);
                if (ctrl != null)
                {
                    string catalogId = ctrl.Page.Request.QueryString["catalogid"];
                    if (!String.IsNullOrEmpty(catalogId))
                    {
                        ownerId = GetCatalogOwner(Convert.ToInt32(catalogId));
                    }
                }
            }
            else
            {
                string v;
                if (arguments != null && arguments.CommandArguments.TryGetValue("Owner", out v))
                {
                    PrimaryKeyId.TryParse(v, out ownerId);
                }
            }
            
            return ownerId;
        }

        private static PrimaryKeyId GetCatalogOwner(int catalogId)
        {
            PrimaryKeyId ownerId = PrimaryKeyId.Empty;
            CatalogDto catalogDto = Mediachase.Commerce.Catalog.CatalogContext.Current.GetCatalogDto(Convert.ToInt32(catalogId), new CatalogResponseGroup(CatalogResponseGroup.ResponseGroup.CatalogFull));
            // Only the first catalog row is read; a missing row or a null Owner leaves the result
            // Empty.
            if (catalogDto.Catalog.Count > 0 && !catalogDto.Catalog.First().IsOwnerNull())
            {
                PrimaryKeyId.TryParse(catalogDto.Catalog.First().Owner, out ownerId);
            }
            return ownerId;
        }
    }
}
