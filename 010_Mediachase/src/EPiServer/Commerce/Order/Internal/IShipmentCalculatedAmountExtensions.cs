using System.Linq;

namespace EPiServer.Commerce.Order.Internal
{
    /// <summary>
    /// Extensions for <see cref="IShipmentCalculatedAmount"/> Interface.
    /// </summary>
    public static class IShipmentCalculatedAmountExtensions
    {
        /// <summary>
        /// Reset some flags as well as the state of the <see cref="IShipmentCalculatedAmount"/> object.
        /// </summary>
        /// <param name="shipmentCalculatedPrice"></param>
        public static void ResetUpToDateFlags(this IShipmentCalculatedAmount shipmentCalculatedPrice)
        {
            // Clears the shipping cost and tax flags and the sales tax flag of each line item, so
            // all three are recalculated next time.
            shipmentCalculatedPrice.IsShippingCostUpToDate = false;
            shipmentCalculatedPrice.IsShippingTaxUpToDate = false;
            var shipment = shipmentCalculatedPrice as IShipment;
            // The cast assumes the object is also an IShipment; only line items that track
            // calculated amounts are reset.
            if (shipment.LineItems != null)
            {
                foreach (var item in shipment.LineItems.OfType<ILineItemCalculatedAmount>())
                {
                    item.IsSalesTaxUpToDate = false;
                }
            }
        }
    }
}
