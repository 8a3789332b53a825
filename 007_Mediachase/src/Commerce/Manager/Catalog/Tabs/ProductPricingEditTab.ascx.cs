/*
 * Shows a catalog entry's sale prices in a ComponentArt grid on an admin tab and lets rows be
 * deleted. The price list comes from a CatalogEntryModel. LoadContext binds it from the context
 * passed in, but only on the first request. Later grid callbacks and DataBind fetch the model from
 * Session instead, so a delete changes the list those rebinds read. SaveChanges writes nothing
 * back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ComponentArt.Web.UI;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Manager.Apps.Catalog;
using Mediachase.Commerce.Manager.Core.Controls;
using Mediachase.Commerce.Pricing;
using Mediachase.Web.Console.BaseClasses;
using Mediachase.Web.Console.Common;
using Mediachase.Web.Console.Interfaces;

namespace Mediachase.Commerce.Manager.Catalog.Tabs
{
	/// <summary>
    ///		Product Pricing Edit Tab
	/// </summary>
	public class ProductPricingEditTab : CatalogBaseUserControl, IAdminTabControl, IDynamicParamControl, IAdminContextControl
	{
        protected Grid SalePricesGrid;
        protected ClientTemplate EditTemplate;
        protected ClientTemplate LoadingFeedbackTemplate;
        protected DialogControl SalePriceEditDialog;

		public int CatalogEntryId
		{
			get
			{
				return ManagementHelper.GetIntFromQueryString("catalogentryid");
			}
		}

        public int ParentCatalogNodeId
        {
            get
            {
                return ManagementHelper.GetIntFromQueryString("catalognodeid");
            }
        }

        public int ParentCatalogId
        {
            get
            {
                return ManagementHelper.GetIntFromQueryString("catalogid");
            }
        }

        public string EntryType
        {
            get
            {
                return Request.QueryString["type"];
            }
        }

        #region IAdminContextControl Members

        /// <summary>
        /// Binding only when not a postback keeps the grid from being reset on each round trip. The
        /// edit dialog still receives the context on every call.
        /// </summary>
        public void LoadContext(IDictionary context)
        {
            var model = CatalogEntryModel.GetModel(context);

            if (!IsPostBack)
            {
                BindForm(model);
            }
            SalePriceEditDialog.LoadContext(context);
        }

        #endregion

        List<GridItem> _removedItems = new List<GridItem>();

        #region Event Handlers
        /// <summary>
        /// ASP.NET does not keep event wiring between requests, so the grid handlers are attached
        /// again on every load.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
		{
            SalePricesGrid.NeedRebind += SalePricesGrid_NeedRebind;
            SalePricesGrid.NeedDataSource += SalePricesGrid_NeedDataSource;
            SalePricesGrid.DeleteCommand += SalePricesGrid_DeleteCommand;
		}

        void SalePricesGrid_NeedDataSource(object sender, EventArgs e)
        {
            // The grid reads from the session model, so a rebind after a delete no longer shows
            // the removed price.
            SalePricesGrid.DataSource = CatalogEntryModel.GetModel(Session).PriceValues;
        }

        void SalePricesGrid_NeedRebind(object sender, EventArgs e)
        {
            SalePricesGrid.DataBind();
        }

        void SalePricesGrid_DeleteCommand(object sender, GridItemEventArgs e)
        {
            // The cell holds the price's id as the model gives it (a long).
            var deletedPriceValueId = Convert.ToInt64(e.Item["PriceValueId"]);
            var prices = CatalogEntryModel.GetModel(Session).PriceValues;

            // Only the first price with a matching id is removed, and only from the in-memory
            // list.
            prices.Remove(prices.FirstOrDefault(x => x.PriceValueId == deletedPriceValueId));
        }
		#endregion

        private void BindForm(CatalogEntryModel model)
        {
            // The grid's columns are set up from the "Catalog"/"EntrySalePrice" definition before
            // any data is bound to them.
            GridHelper.BindGrid(SalePricesGrid, "Catalog", "EntrySalePrice");

            SalePricesGrid.DataSource = model.PriceValues;
            SalePricesGrid.DataBind();
        }

        public override void DataBind()
        {
            base.DataBind();

            BindForm(CatalogEntryModel.GetModel(Session));
        }

        public void SaveChanges(System.Collections.IDictionary context)
        {
        }
    }
}
