namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Controllers;
    using EPiServer.Business.Commerce.Welvoria.Helpers;
    using EPiServer.Business.Commerce.Extensions;
    using Extensions;
    using Mediachase.Commerce.Catalog;
    using Mediachase.Commerce.Catalog.Managers;
    using Mediachase.Commerce.Catalog.Objects;
    using Mediachase.Commerce.Orders;
    using Services;

    /// <summary>
    ///  Updatable cross-sell module.
    ///  The initial data are generated when loading the page.
    /// </summary>
    public class YouMayAlsoLike : ShoppingBasketControlBase
    {
        /// <summary>
        /// The repeater listing the cross-sell items.
        /// </summary>
        protected System.Web.UI.WebControls.Repeater YouMayAlsoLikeItemsList;

        /// <summary>
        /// The handler to update the control
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The event.</param>
        public delegate void UpdateControlHandler(object sender, EventArgs e);

        /// <summary>
        /// Occurs when the control is updated.
        /// </summary>
        public event UpdateControlHandler UpdateControl;

        /// <summary>
        /// Updates the cross-sell list by querying the catalog system.
        /// </summary>
        public void UpdateCrossSellData()
        {
            // Rebuilt on every PreRender, so the list reflects any basket change made earlier in
            // the same request.
            var youMayAlsoLikeData = GetYouMayAlsoLikeData();

            // With no suggestions left the whole control is hidden rather than rendering an empty
            // repeater.
            if (youMayAlsoLikeData.Count() > 0)
            {
                // The repeater binds to the associated catalog entries themselves, not to the
                // association records.
                YouMayAlsoLikeItemsList.DataSource = youMayAlsoLikeData.Select(ea => ea.Entry);
                YouMayAlsoLikeItemsList.DataBind();

                Visible = true;
            }
            else
            {
                Visible = false;
            }
        }

        /// <summary>
        /// Handles the Init event of the Page control.
        /// </summary>
        /// <param name="e">The <see cref="T:System.EventArgs"/> object that contains the event data.</param>
        protected override void OnInit(EventArgs e)
        {
            // Attached in OnInit so the handler exists before postback events are raised for the
            // repeater.
            YouMayAlsoLikeItemsList.ItemCommand += YouMayAlsoLikeItemsList_ItemCommand;
            base.OnInit(e);
        }

        /// <summary>
        /// Handles the ItemCommand event of the YouMayAlsoLikeItemsList control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Web.UI.WebControls.RepeaterCommandEventArgs"/> instance containing the event data.</param>
        /// <exception cref="System.ArgumentNullException">
        /// <paramref name="e"/> is null.
        /// </exception>
        protected void YouMayAlsoLikeItemsList_ItemCommand(object sender, System.Web.UI.WebControls.RepeaterCommandEventArgs e)
        {
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }

            // Validation runs first, so invalid quantity input never reaches the cart.
            Page.Validate();
            if (!Page.IsValid)
            {
                return;
            }

            var quantity = e.Item.FindControl("CrossSellQuantity") as EntryQuantityControl;
            // Empty, zero or negative quantities are ignored without adding anything.
            if (!quantity.Quantity.HasValue || quantity.Quantity <= 0)
            {
                return;
            }

            var cartController = new CartController();
            // The command argument carries the entry code to add; the quantity is truncated to an
            // int.
            cartController.AddToCart(e.CommandArgument.ToString(), (int)quantity.Quantity.Value);

            // Listeners are notified before the redirect, since the redirect ends the request.
            if (UpdateControl != null)
            {
                UpdateControl(sender, e);
            }

            // Force page refresh
            Response.Redirect(Request.RawUrl);
        }

        /// <summary>
        /// Handles the PreRender event of the YouMayAlsoLike control.
        /// </summary>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected override void OnPreRender(EventArgs e)
        {
            // The base PreRender is not called here.
            this.UpdateCrossSellData();
        }

        private IEnumerable<EntryAssociation> GetYouMayAlsoLikeData()
        {
            var results = new List<EntryAssociation>();
            // The basket is read once and reused both to collect associations and to exclude
            // entries already in it.
            var shoppingCart = this.GetItemsInShoppingBasket(false);
            foreach (var lineitem in shoppingCart)
            {
                var entry = CatalogContext.Current.GetCatalogEntry(lineitem.CatalogEntryId, new CatalogEntryResponseGroup(CatalogEntryResponseGroup.ResponseGroup.Associations));
                var associationArray = entry.Associations;
                if (associationArray != null)
                {
                    // Only the association group named "CrossSell" is used; entries without it
                    // contribute nothing.
                    var association = associationArray.FirstOrDefault(a => a.Name == "CrossSell");
                    if (association != null && association.EntryAssociations != null && association.EntryAssociations.Association != null)
                    {
                        results.AddRange(association.EntryAssociations.Association);
                    }
                }
            }

            var catalogEntryIdListInBasket = shoppingCart.Select(li => li.CatalogEntryId);

            // Suggestions already in the basket or no longer available are removed before
            // trimming.
            results.RemoveAll(ea => catalogEntryIdListInBasket.Contains(ea.Entry.ID) || !ea.Entry.IsAvailable());

            // At most the last four collected associations are kept, taken from the last basket
            // lines. For example, 7 results give Skip(3), so items 4 to 7 remain.
            if (results.Count > 4)
            { 
                // Duplicates are removed after trimming, so fewer than four items can be shown
                // when the last four repeat.
                return results.Skip(results.Count - 4).Distinct(new EntryAssociationComparer());
            }

            return results.Distinct(new EntryAssociationComparer());
        }
    }
}
