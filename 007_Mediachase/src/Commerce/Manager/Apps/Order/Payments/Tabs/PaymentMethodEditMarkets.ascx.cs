/*
 * Admin tab that edits which markets a payment method is offered in, through a list-to-list
 * selector. LoadContext keeps the PaymentMethodDto. On first load, DataBind fills the target list
 * with the method's markets and the source list with the remaining enabled markets. SaveChanges
 * replaces the method's market ids with the items chosen in the selector and saves. The selector's
 * Items collection holds both sides: selected items are the target, unselected ones the source.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using Mediachase.BusinessFoundation;
using Mediachase.Commerce.InventoryService;
using Mediachase.Commerce.Markets;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Dto;
using Mediachase.Web.Console.BaseClasses;
using Mediachase.Web.Console.Interfaces;
using EPiServer.ServiceLocation;

namespace Mediachase.Commerce.Manager.Apps.Order.Payments.Tabs
{
    public class PaymentMethodEditMarkets :
        BaseUserControl,
        IAdminTabControl,
        IDynamicParamControl,
        IAdminContextControl
    {
        PaymentMethodDto _PaymentMethodDto;
        const string _PaymentMethodDtoString = "PaymentMethodDto";

        protected Literal litEntryMarkets;
        protected ListToListSelector ltlSelector;
        protected Literal Literal1;
        protected Button btnSelectSourceAll;
        protected ListBox lbSource;
        protected Button btnMoveSelectedToTarget;
        protected Button btnMoveSelectedToSource;
        protected Literal Literal2;
        protected Button btnSelectTargetAll;
        protected ListBox lbTarget;

        #region IAdminContextControl members

        /// <summary>
        /// Loads the context.
        /// </summary>
        /// <param name="context">The context.</param>
        public void LoadContext(IDictionary context)
        {
            // Must run before DataBind, which reads the first PaymentMethod row of this dto.
            _PaymentMethodDto = (PaymentMethodDto)context[_PaymentMethodDtoString];
        }

        #endregion

        void BindGrids(PaymentMethod paymentMethod)
        {
            // Target first, because the source pass leaves out markets that the target has already
            // put into the selector.
            BindTargetGrid(paymentMethod);
            BindSourceGrid();
        }

        void BindTargetGrid(PaymentMethod paymentMethod)
        {
            var markets = GetEntryMarkets(paymentMethod);

            // With no markets, the target list is left untouched rather than cleared.
            if (markets.Count > 0)
            {
                lbTarget.Items.Clear();
                foreach (var market in markets)
                {
                    var lItem = new ListItem(market.MarketName, market.MarketId.Value, true);
                    lbTarget.Items.Add(lItem);
                    // Marking the item selected is what keeps it on the target side when
                    // BindSourceGrid prunes the selector.
                    lItem.Selected = true;
                    ltlSelector.Items.Add(lItem);
                }
            }
        }

        void BindSourceGrid()
        {
            List<IMarket> markets = new List<IMarket>();
            List<IMarket> itemsToRemove = new List<IMarket>();
            List<MarketId> marketIds = new List<MarketId>();
            if (ltlSelector.Items != null && ltlSelector.Items.Count > 0)
            {
                // Walks backwards so that RemoveAt does not shift items not yet visited; only the
                // selected (target) items remain.
                for (int i = ltlSelector.Items.Count - 1; i >= 0; i--)
                {
                    if(!ltlSelector.Items[i].Selected) ltlSelector.Items.RemoveAt(i);
                }
            }
            ltlSelector.ClearSourceItems();

            var marketService = ServiceLocator.Current.GetInstance<IMarketService>();
            markets = marketService.GetAllMarkets().Where(x => x.IsEnabled).ToList();
            // Enabled markets already in the selector go to itemsToRemove, and the rest are the
            // source candidates. Example: enabled A, B and C with B on the method leaves A and C
            // in the source list.
            for (int i = 0; i < markets.Count(); i++)
            {
                if (ltlSelector.Items.FindByValue(markets[i].MarketId.Value) != null)
                    itemsToRemove.Add(markets[i]);
                else
                    marketIds.Add(markets[i].MarketId);
            }
            foreach (var i in itemsToRemove)
            {
                markets.Remove(i);
            }
            itemsToRemove.Clear();
            // bind
            lbSource.Items.Clear();

             lbSource.DataSource = markets;
             lbSource.DataBind();

            // Source items are added to the selector by value only and unselected, so they count
            // as the source side.
            foreach (var i in marketIds)
            {
                var item = lbSource.Items.FindByValue(i.Value);
                if (item != null)
                {
                    ltlSelector.Items.Add(item.Value);
                }
            }
            
        }

        /// <summary>
        /// Binds the data.
        /// </summary>
        public override void DataBind()
        {
            base.DataBind();

            if (_PaymentMethodDto.PaymentMethod.Count > 0)
            {
                PaymentMethod pm = new PaymentMethod(_PaymentMethodDto.PaymentMethod[0]);
                BindGrids(pm);
            }
            else BindSourceGrid();
        }

        #region IAdminTabControl Members

        /// <summary>
        /// Saves the changes.
        /// </summary>
        /// <param name="context">The context.</param>
        public void SaveChanges(IDictionary context)
        {
            // The dto is read again from the save context, not from the one kept by LoadContext; a
            // null one means nothing is saved.
            PaymentMethodDto paymentMethodDto = (PaymentMethodDto)context[_PaymentMethodDtoString];
            if (paymentMethodDto == null)
                return;
            
            PaymentMethod paymentMethod = new PaymentMethod(paymentMethodDto.PaymentMethod[0]);
            List<ListItem> focusedItemKeys = ltlSelector.GetSelectedItems();
            List<IMarket> selectedMarkets = new List<IMarket>();
            var marketService = ServiceLocator.Current.GetInstance<IMarketService>();
            foreach (var itemKey in focusedItemKeys)
            {
                // Each chosen value is looked up as a market id.
                selectedMarkets.Add(marketService.GetMarket(new MarketId(itemKey.Value)));
            }
            SetMarketsToEntry(paymentMethod, selectedMarkets);

        }

        void SetMarketsToEntry(PaymentMethod paymentMethod, List<IMarket> selMarkets)
        {
            // The old ids are cleared first, so the saved set is exactly the selection; an empty
            // selection removes every market.
            paymentMethod.MarketId.Clear();

            for (int i = 0; i < selMarkets.Count(); i++)
            {
                paymentMethod.MarketId.Add(selMarkets[i].MarketId);
            }
            
            paymentMethod.SaveChanges();

        }

        List<IMarket> GetEntryMarkets(PaymentMethod paymentMethod)
        {
            List<IMarket> entryMarkets = new List<IMarket>();
            var marketService = ServiceLocator.Current.GetInstance<IMarketService>();

            foreach (var marketId in paymentMethod.MarketId)
            {
                    // The stored market with its name, which the list shows; a market no longer
                    // stored is built from its id alone.
                    entryMarkets.Add(marketService.GetMarket(marketId) ?? new Mediachase.Commerce.Markets.MarketImpl(marketId));
            }
           
            return entryMarkets;
        }

        #endregion

        protected void Page_Load(object sender, EventArgs e)
        {
            // Binding only on the first request keeps postbacks from rebuilding the lists over the
            // user's choices.
            if (!IsPostBack)
            {
                DataBind();
            }
        }
    }
}
