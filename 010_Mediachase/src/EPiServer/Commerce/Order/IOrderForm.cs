using System.Collections.Generic;
using EPiServer.Commerce.Marketing;
using EPiServer.Commerce.Storage;

namespace EPiServer.Commerce.Order
{
    /// <summary>
    /// Order form contains order cost information (shipping, taxes), payments and shipment.
    /// </summary>
    public interface IOrderForm : IExtendedProperties
    {
        /// <summary>
        /// Gets the OrderForm ID.
        /// </summary>
        /// <value>The OrderForm ID.</value>
        int OrderFormId { get; }

        /// <summary>
        /// Gets or sets the authrorized payment total.
        /// </summary>
        /// <value>The authrorized payment total.</value>
        decimal AuthorizedPaymentTotal { get; set; }

        /// <summary>
        /// Gets or sets the captured payment total.
        /// </summary>
        /// <value>The captured payment total.</value>
        decimal CapturedPaymentTotal { get; set; }

        /// <summary>
        /// Gets or sets the handling cost of the order form. This includes order level handling cost and fee cost such 
        /// as wedding wrapping..
        /// </summary>
        /// <value>The handling total.</value>
        decimal HandlingTotal { get; set; }

        /// <summary>
        /// Gets or sets the name of this OrderForm.
        /// </summary>
        /// <value>The name of the cart.</value>
        string Name { get; set; }

        /// <summary>
        /// Gets the shipments.
        /// </summary>
        /// <value>The shipments.</value>
        ICollection<IShipment> Shipments { get; }

        /// <summary>
        /// Gets or applies applied promotions information.
        /// </summary>
        /// <value>The promotions.</value>
        IList<PromotionInformation> Promotions { get; }

        /// <summary>
        /// Gets or sets the coupon codes.
        /// </summary>
        /// <value>The coupon codes.</value>
        ICollection<string> CouponCodes { get; }

        /// <summary>
        /// Gets or sets the payments.
        /// </summary>
        /// <value>The payments.</value>
        ICollection<IPayment> Payments { get; }

        /// <summary>
        /// Gets the prices presents include tax.
        /// </summary>
        /// <value>The prices include tax.</value>
        bool PricesIncludeTax { get; }

        /// <summary>
        /// Gets the parent order group.
        /// </summary>
        /// <value>The parent order group.</value>
        IOrderGroup ParentOrderGroup { get; }
    }
}
