/*
 * Catalog entry tab where markets are picked in a list-to-list selector, and the picked (selected)
 * items are saved as the entry's "_ExcludedCatalogEntryMarkets" value. Disabled markets appear in
 * the selector only while the checkbox is checked. Otherwise their items, with selection state,
 * are kept as JSON in a hidden field so they survive postbacks. LoadContext builds the items from
 * the model on first load, and toggling the checkbox rebuilds them from the selector plus hidden
 * field. PreCommitChanges collects the selected items from both places and writes matching
 * dictionary items to every meta object of the entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Script.Serialization;
using System.Web.UI.WebControls;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Markets;
using Mediachase.MetaDataPlus;
using Mediachase.MetaDataPlus.Configurator;
using Mediachase.Web.Console.BaseClasses;
using Mediachase.Web.Console.Interfaces;

namespace Mediachase.Commerce.Manager.Apps.Catalog.Tabs
{
    public partial class EntryMarketEditTab : CatalogBaseUserControl, IAdminContextControl, IPreCommit
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Attached on every load because event handlers added in code are not kept across
            // postbacks.
            cbShowDisabledMarkets.CheckedChanged += chkListInactive_CheckedChanged;
        }

        /// <summary>
        /// Rebuilds from the control state rather than the model, so selections made since the last
        /// postback survive when disabled markets are shown or hidden.
        /// </summary>
        void chkListInactive_CheckedChanged(object sender, EventArgs e)
        {
            var marketService = ServiceLocator.Current.GetInstance<IMarketService>();

            List<ListItem> enabledMarketItems;
            List<ListItem> disabledMarketItems;
            GetListItemsFromControl(marketService, out enabledMarketItems, out disabledMarketItems);

            BindControl(enabledMarketItems, disabledMarketItems);
        }

        public void LoadContext(System.Collections.IDictionary context)
        {
            // Bound from the model only on first load; on postbacks the selector and hidden field
            // hold the state, and rebinding would discard the user's choices.
            if(!IsPostBack)
            {
                var marketService = ServiceLocator.Current.GetInstance<IMarketService>();
                var model = CatalogEntryModel.GetModel(context);

                List<ListItem> enabledMarketItems;
                List<ListItem> disabledMarketItems;
                GetListItemsFromModel(marketService, model, out enabledMarketItems, out disabledMarketItems);

                BindControl(enabledMarketItems, disabledMarketItems);
            }
        }

        public void PreCommitChanges(System.Collections.IDictionary context)
        {
            new ExcludedCatalogEntryMarketsField().UpdateMarketsDictionary(CatalogContext.MetaDataContext);

            var marketService = ServiceLocator.Current.GetInstance<IMarketService>();

            var field = MetaField.Load(CatalogContext.MetaDataContext, "_ExcludedCatalogEntryMarkets");
            
            // Get Enabled, Disabled items from GUI
            List<ListItem> enabledMarketItems;
            List<ListItem> disabledMarketItems;
            GetListItemsFromControl(marketService, out enabledMarketItems, out disabledMarketItems);
            // Selected items are kept, those of the selector and the disabled markets kept selected
            // in the hidden field alike.
            var excludedMarketsValue = enabledMarketItems.Concat(disabledMarketItems)
                .Where(item => item.Selected)  // Then pick all items that are "selected"
                .Select(item => GetDictionaryItem(field.Dictionary, item.Value))
                .ToArray();

            // Copy selected values to the business object
            foreach (var metaObject in CatalogEntryModel.GetModel(context).MetaObjects.Values)
            {
                // Each meta object gets the same array, so all language versions end with one
                // identical exclusion list; with nothing selected an empty array is written.
                metaObject["_ExcludedCatalogEntryMarkets"] = excludedMarketsValue;
            }
        }

        /// <summary>
        /// Only the first meta object's value is read. With no meta objects or no stored value the
        /// set is empty, and no market starts selected. Each market is marked selected when its id
        /// is in the set, then put in the enabled or disabled list, both in name order.
        /// </summary>
        private void GetListItemsFromModel(IMarketService marketService, CatalogEntryModel model, out List<ListItem> enabledMarketItems, out List<ListItem> disabledMarketItems)
        {   
            // Get excluded markets
            var dictionaryItems =
                (model.MetaObjects != null && model.MetaObjects.Count > 0)
                ? model.MetaObjects.First().Value?["_ExcludedCatalogEntryMarkets"] as MetaDictionaryItem[]
                : null;

            // If it doesn't exist, then it must be all markets
            var excludedMarkets = dictionaryItems == null 
                ? new HashSet<MarketId>()
                : new HashSet<MarketId>(
                    dictionaryItems.Select(item => new MarketId(item.Value)));

            // Create enabled and disabled items with associated state
            enabledMarketItems = new List<ListItem>();
            disabledMarketItems = new List<ListItem>();

            foreach (var market in GetSortedMarkets(marketService))
            {
                var item = new ListItem(market.MarketName, market.MarketId.Value) { Selected = excludedMarkets.Contains(market.MarketId) };

                if (market.IsEnabled)
                    enabledMarketItems.Add(item);
                else
                    disabledMarketItems.Add(item);
            }
        }

        /// <summary>
        /// The selector's visible items and the hidden-field items are merged by market id.
        /// BindControl puts each item in one place only, which keeps the keys unique for
        /// ToDictionary. Walking the current markets, a known market keeps its item and selection.
        /// A market added since binding gets a new unselected item, and an item for a market that
        /// no longer exists is dropped.
        /// </summary>
        private void GetListItemsFromControl(IMarketService marketService, out List<ListItem> enabledMarketItems, out List<ListItem> disabledMarketItems)
        {
            // Create enabled and disabled items with associated state
            var itemsByMarketId = Enumerable.Concat(ltlSelector.Items.Cast<ListItem>(), DeserializeHiddenItems(hfHiddenItems.Value))
                .ToDictionary(item => new MarketId(item.Value), item => item);

            enabledMarketItems = new List<ListItem>();
            disabledMarketItems = new List<ListItem>();

            foreach (var market in GetSortedMarkets(marketService))
            {
                ListItem item;
                if (!itemsByMarketId.TryGetValue(market.MarketId, out item))
                {
                    item = new ListItem(market.MarketName, market.MarketId.Value) { Selected = false };
                }

                if (market.IsEnabled)
                    enabledMarketItems.Add(item);
                else
                    disabledMarketItems.Add(item);
            }
        }

        private IEnumerable<IMarket> GetSortedMarkets(IMarketService marketService)
        {
            // Ordered by name ignoring case, e.g. "alpha" before "Beta"; both list builders use it
            // so items come out in the same order.
            return marketService.GetAllMarkets().OrderBy(m => m.MarketName, StringComparer.OrdinalIgnoreCase);
        }

        private MetaDictionaryItem GetDictionaryItem(MetaDictionary dictionary, string value)
        {
            // Matches the stored dictionary value to the market id string ignoring case; First
            // throws when no entry matches.
            return dictionary.Cast<MetaDictionaryItem>()
                .First(item => string.Equals(item.Value, value, StringComparison.OrdinalIgnoreCase));
        }

        private void BindControl(IEnumerable<ListItem> enabledMarketItems, IEnumerable<ListItem> disabledMarketItems)
        {
            ltlSelector.Items.Clear();

            // Showing disabled markets puts every item in the selector and resets the hidden field
            // to an empty JSON list. Otherwise the disabled items are parked in the hidden field
            // with their selection, so PreCommitChanges still saves them.
            if (cbShowDisabledMarkets.Checked)
            {
                ltlSelector.Items.AddRange(enabledMarketItems.Concat(disabledMarketItems).ToArray());
                hfHiddenItems.Value = SerializeHiddenItems(Enumerable.Empty<ListItem>());
            }
            else
            {
                ltlSelector.Items.AddRange(enabledMarketItems.ToArray());
                hfHiddenItems.Value = SerializeHiddenItems(disabledMarketItems);
            }
        }

		private string SerializeHiddenItems(IEnumerable<ListItem> values)
		{
			// Items are flattened to ListItemInfo, so the JSON carries only text, value and
			// selection.
			var serializer = new JavaScriptSerializer();
		    return serializer.Serialize(
		        values
		            .Select(item => new ListItemInfo(item))
		            .ToList());
		}

		private IEnumerable<ListItem> DeserializeHiddenItems(string value)
		{
			List<ListItemInfo> hiddenItems;

			// An empty field value yields no items instead of a deserializer call.
			if (String.IsNullOrEmpty(value))
			{
				hiddenItems = new List<ListItemInfo>(0);
			}
			else
			{
				var serializer = new JavaScriptSerializer();
				hiddenItems = serializer.Deserialize<List<ListItemInfo>>(value);
			}

		    return hiddenItems
		        .Select(item => item.GetListItem());
		}

        #region Item info class

        private class ListItemInfo
        {
            public string Text { get; set; }
            public string Value { get; set; }
            public Boolean Selected { get; set; }

            /// <summary>
            /// JavaScriptSerializer needs this parameterless constructor to create instances when
            /// deserializing.
            /// </summary>
            public ListItemInfo()
            {
            }

            public ListItemInfo(ListItem item)
            {
                this.Text = item.Text;
                this.Value = item.Value;
                this.Selected = item.Selected;
            }

            public ListItem GetListItem()
            {
                return new ListItem(this.Text, this.Value)
                {
                    Selected = this.Selected
                };
            }
        }

        #endregion
    }
}
