/*
 * Shows, in a grid cell, the name of a catalog node that the bound catalog entry is related to.
 * The host assigns the row through DataItem, and Page_Load reads it, looks up the entry's
 * node-entry relations, and, when any exist, loads the first related node and writes its name into
 * CatalogLiteral. Items that are not a CatalogEntryRow leave the literal empty.
 */
using Mediachase.Commerce.Manager.Apps_Code.Order;
using Mediachase.Commerce.Orders;
using Mediachase.Web.Console.BaseClasses;
using Mediachase.Web.Console.Common;
using Mediachase.Web.Console.Interfaces;

namespace Mediachase.Commerce.Manager.Apps.Order.GridTemplates
{
    [System.Obsolete("This will be removed when we remove the order management UI in Commerce Manager")]
    public partial class CatalogTemplate : BaseUserControl, ICalretecListViewTemplate
    {
        #region Private variables
        /// <summary>
        /// Holds whatever was assigned through DataItem; Page_Load reads it, so it must be set
        /// before the load event runs.
        /// </summary>
        private object _DataItem;
        #endregion

        #region Events Handlers
        protected void Page_Load(object sender, System.EventArgs e)
        {
            Mediachase.Commerce.Catalog.Dto.CatalogEntryDto.CatalogEntryRow row = DataItem as Mediachase.Commerce.Catalog.Dto.CatalogEntryDto.CatalogEntryRow;
            if (row != null)
            {
                // The query is keyed only by the entry id, and the response group asks for
                // node-entry relations alone.
                var relationDto = Mediachase.Commerce.Catalog.CatalogContext.Current.GetCatalogRelationDto(
                    0,
                    0,
                    row.CatalogEntryId,
                    string.Empty,
                    new Mediachase.Commerce.Catalog.Managers.CatalogRelationResponseGroup(
                        Mediachase.Commerce.Catalog.Managers.CatalogRelationResponseGroup.ResponseGroup.NodeEntryRelation));

                // If an entry has several parent nodes, only the first relation row is used. An
                // entry with none shows nothing.
                if (relationDto.NodeEntryRelation.Rows.Count > 0)
                {
                    CatalogLiteral.Text = Mediachase.Commerce.Catalog.CatalogContext.Current.GetCatalogNodeDto(relationDto.NodeEntryRelation[0].CatalogNodeId,
                        new Mediachase.Commerce.Catalog.Managers.CatalogNodeResponseGroup()).CatalogNode[0].Name;
                }
            }
        }
        #endregion

        #region Public Propperties
        public object DataItem
        {
            set
            {
                _DataItem = value;
            }
            get
            {
                return _DataItem;
            }
        }
        #endregion
    }
}
