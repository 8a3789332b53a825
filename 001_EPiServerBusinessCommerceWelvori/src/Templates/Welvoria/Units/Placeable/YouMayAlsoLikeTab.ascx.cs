using System;
using System.Globalization;
using System.Linq;
using EPiServer.Business.Commerce.Welvoria.Controllers;
using EPiServer.Business.Commerce.Welvoria.Objects;
using EPiServer.Core;

namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable
{
    /// <summary>
    /// Lists products associated with ProductCode, such as on a product page.
    /// </summary>
    public class YouMayAlsoLikeTab : ControlBase
    {
        private const int DefaultMaxItems = 3;

        /// <summary>
        /// The repeater listing the associated products.
        /// </summary>
        protected System.Web.UI.WebControls.Repeater YouMayAlsoLikeList;

        /// <summary>
        /// Gets or sets the product code.
        /// </summary>
        /// <value>
        /// The product code.
        /// </value>
        public string ProductCode { get; set; }

        /// <summary>
        /// Handles the Load event of the Page control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            int maxItems;
            // The limit comes from the start page property; a missing or non-numeric value falls
            // back to DefaultMaxItems (3).
            var success = int.TryParse(Convert.ToString(StartPageData["YouMayAlsoLike_MaxItems"], CultureInfo.InvariantCulture), out maxItems);
            if (!success)
            {
                maxItems = YouMayAlsoLikeTab.DefaultMaxItems;
            }

            var controller = new YouMayAlsoLikeController();
            var associationResult = controller.GetAssociatedProducts(this.ProductCode, maxItems);

            // A null result, null items or an empty list hides the control.
            if (associationResult != null && associationResult.Items != null && associationResult.Items.Count() > 0)
            {
                YouMayAlsoLikeList.DataSource = associationResult.Items;
                YouMayAlsoLikeList.DataBind();
            }
            else
            {
                Visible = false;
            }
        }

        /// <summary>
        /// Gets the display name of the association item.
        /// </summary>
        /// <param name="item">The association item.</param>
        /// <returns>The display name of the association item.</returns>
        protected static string GetAssociationDisplayName(object item)
        {
            // Called from markup with untyped data items; a non-AssociationItem yields an empty
            // string instead of throwing.
            var associationItem = item as AssociationItem;
            if (associationItem != null)
            {
                return associationItem.DisplayName;
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets the product code of the association item.
        /// </summary>
        /// <param name="item">The association item.</param>
        /// <returns>The product code of the association item.</returns>
        protected static string GetAssociationProductCode(object item)
        {
            var associationItem = item as AssociationItem;
            if (associationItem != null)
            {
                return associationItem.ProductCode;
            }

            return string.Empty;
        }
    }
}
