/*
 * Lists the basket's line items in a ListView, each row with an editable quantity control and a
 * remove link. Data is bound in OnInit and again in OnPreRender, and validation in OnInit runs
 * only on the first request. A parent can call UpdateShoppingBasket to push edited quantities into
 * the cart before the rebind. Removal goes through a hidden field that client script fills before
 * the postback; the deleting handler compares it with the row's data key, deletes the matching
 * items and raises UpdateControl so listeners can refresh.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using EPiServer.Business.Commerce.Welvoria.Extensions;
using Mediachase.Commerce;
using Mediachase.Commerce.Orders;

namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable
{
    public class ShoppingBasketItemList : ShoppingBasketControlBase
    {
        public delegate void UpdateControlHandler(object sender, EventArgs e);

        /// <summary>
        /// Raised at the end of every ItemDeleting call, whether the delete went ahead or was
        /// cancelled.
        /// </summary>
        public event UpdateControlHandler UpdateControl;

        protected HiddenField hidDeletedItemIndex;
        protected ListView BasketItemList;

        /// <summary>
        /// The parameterless overload first reads quantities from the rows and then rebinds.
        /// </summary>
        public void UpdateShoppingBasket()
        {
            UpdateShoppingBasket(true);
        }

        public void UpdateShoppingBasket(bool isUpdateQuantities)
        {
            if (isUpdateQuantities)
            {
                UpdateQuantities();
            }

            BindData(true);
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            // Quantities are not read here, but the list still rebinds with validation, so it
            // renders the cart as left by any postback handler that ran earlier.
            UpdateShoppingBasket(false);
        }

        protected override void OnInit(EventArgs e)
        {
            BasketItemList.ItemCreated += new EventHandler<ListViewItemEventArgs>(BasketItemList_ItemCreated);
            BasketItemList.ItemDeleting += new EventHandler<ListViewDeleteEventArgs>(BasketItemList_ItemDeleting);
            // Binding in OnInit creates the rows and their DataKeys before postback events such as
            // ItemDeleting look them up; validation runs only when the request is not a postback.
            BindData(!IsPostBack);
            base.OnInit(e);
        }

        void BasketItemList_ItemCreated(object sender, ListViewItemEventArgs e)
        {
            // DataItem is only set while binding, so rows recreated without binding skip this
            // setup.
            if (e.Item.ItemType == ListViewItemType.DataItem)
            {
                ListViewDataItem dataItem = (ListViewDataItem)e.Item;

                if (dataItem != null && dataItem.DataItem != null)
                {
                    LineItem lineItem = (LineItem)dataItem.DataItem;
                    EntryQuantityControl quantityCtr = e.Item.FindControl("Quantity") as EntryQuantityControl;

                    if (quantityCtr != null)
                    {
                        quantityCtr.Quantity = lineItem.Quantity;
                        quantityCtr.DataBind();
                    }

                    LinkButton removeButton = e.Item.FindControl("RemoveCommand") as LinkButton;
                    if (removeButton != null)
                    {
                        // The click script stores the line item id in the hidden field before
                        // posting back, and its return value lets the script stop the postback.
                        removeButton.Attributes.Add("onclick", string.Format("javascript:return SetDeletedItemIndex('{0}');", lineItem.LineItemId));
                    }
                }
            }
        }

        void BasketItemList_ItemDeleting(object sender, ListViewDeleteEventArgs e)
        {
            // Holds the id written by SetDeletedItemIndex on the client.
            string deletedLineItemId = hidDeletedItemIndex.Value;

            if (string.IsNullOrEmpty(deletedLineItemId))
            {
                e.Cancel = true;
            }

            DataKey dataKey = BasketItemList.DataKeys[e.ItemIndex];

            if (dataKey == null)
            {
                e.Cancel = true;
            }

            int lineItemId;
            // A value that does not parse leaves lineItemId at 0.
            int.TryParse(deletedLineItemId, out lineItemId);

            int deletedDataKey;
            int.TryParse(dataKey.Value.ToString(), out deletedDataKey);

            // Items are deleted only when the posted id equals the row's data key; for example,
            // hidden value "17" and key 17 delete every line item with LineItemId 17.
            if (lineItemId.Equals(deletedDataKey))
            {
                if (!CartHelper.IsEmpty)
                {
                    foreach (LineItem item in CartHelper.LineItems.Where((item) => { return item.LineItemId == lineItemId; }))
                    {
                        item.Delete();
                    }
                }

                // Removing the last item deletes the cart itself.
                if (CartHelper.IsEmpty)
                {
                    CartHelper.Delete();
                }

                // Saves the deletions, or the cart deletion, to the order system.
                CartHelper.Cart.AcceptChanges();

                // Rebinds without validation so the list matches the cart after the delete.
                BindData(false);
            }
            else
            {
                e.Cancel = true;
            }

            if (UpdateControl != null)
            {
                UpdateControl(sender, e);
            }
        }

        protected string GetLineItemDisplayName(LineItem item)
        {
            return item.GetDisplayNameOfCurrentLanguage(100).ToHtmlEncoded();
        }

        protected bool IsExistDiscount(LineItem currentLineItem)
        {
            // True only when the item's discount is greater than zero in the billing currency.
            return GetItemDiscount(currentLineItem) > new Money(0, BillingCurrency);
        }

        private void BindData(bool isValidate)
        {
            BasketItemList.DataSource = GetItemsInShoppingBasket(isValidate);
            BasketItemList.DataBind();
        }

        /// <summary>
        /// Pairs each cart line item with the row at the same index, so it assumes
        /// BasketItemList.Items is in the same order as CartHelper.LineItems and has at least as
        /// many rows.
        /// </summary>
        private void UpdateQuantities()
        {
            int index = 0;
            bool isQuantityChanged = false;

            foreach (LineItem lineItem in CartHelper.LineItems)
            {
                var dataItem = BasketItemList.Items[index++];

                if (dataItem != null)
                {
                    EntryQuantityControl quantityCtr = dataItem.FindControl("Quantity") as EntryQuantityControl;
                    if (quantityCtr != null)
                    {
                        if (quantityCtr.Quantity.HasValue)
                        {
                            // For example, a row showing 3 for a line item holding 2 sets the
                            // quantity to 3, while a row showing 0 or less deletes the line item.
                            if (!(lineItem.Quantity == quantityCtr.Quantity && quantityCtr.Quantity.HasValue))
                            {
                                isQuantityChanged = true;

                                decimal quantity = quantityCtr.Quantity.Value;

                                if (quantity <= 0)
                                {
                                    lineItem.Delete();
                                }
                                else
                                {
                                    lineItem.Quantity = quantity;
                                }
                            }
                        }
                    }
                }
            }

            if (isQuantityChanged)
            {
                // The cart is validated and saved only when some row changed; otherwise nothing is
                // persisted.
                CartHelper.Cart.ProviderId = "FrontEnd";
                CartHelper.RunWorkflow("CartValidate");
                CartHelper.Cart.AcceptChanges();
            }
        }
    }
}
