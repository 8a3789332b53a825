/*
 * Describes the cart sent with an authorization: totals, currency, billing address, line items,
 * shipments, discounts and add-ons, each mapped to its snake_case JSON name. Every list starts
 * empty, so collections that are never filled serialize as empty arrays instead of null.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace EPiServer.Commerce.Bolt.Models
{
    public class Cart
    {
        /// <summary>
        /// The billing address can be sent inline as a CreateAddress or referenced through
        /// BillingAddressId.
        /// </summary>
        [JsonPropertyName("billing_address")]
        public CreateAddress BillingAddress { get; set; }
        [JsonPropertyName("billing_address_id")]
        public string BillingAddressId { get; set; }
        [JsonPropertyName("discount_code")]
        public string DiscountCode { get; set; }
        [JsonPropertyName("discount_source")]
        public string DiscountSource { get; set; }
        /// <summary>
        /// TaxAmount and TotalAmount hold only whole numbers, so any fractional amount has to be
        /// converted before it is assigned.
        /// </summary>
        [JsonPropertyName("tax_amount")]
        public long TaxAmount { get; set; }
        [JsonPropertyName("total_amount")]
        public long TotalAmount { get; set; }
        [JsonPropertyName("add_ons")]
        public List<AddOn> AddOns { get; set; } = new List<AddOn>();
        [JsonPropertyName("cart_url")]
        public string CartUrl { get; set; }
        [JsonPropertyName("currency")]
        public string Currency { get; set; }
        [JsonPropertyName("discounts")]
        public List<Discount> Discounts { get; set; } = new List<Discount>();
        [JsonPropertyName("display_id")]
        public string DisplayId { get; set; }
        /// <summary>
        /// Serialized as in_store_cart_shipments, kept apart from the Shipments list.
        /// </summary>
        [JsonPropertyName("in_store_cart_shipments")]
        public List<StoreShipment> InstoreShipments { get; set; } = new List<StoreShipment>();
        [JsonPropertyName("items")]
        public List<LineItem> LineItems { get; set; } = new List<LineItem>();
        [JsonPropertyName("order_description")]
        public string OrderDescription { get; set; }
        [JsonPropertyName("order_reference")]
        public string OrderReference { get; set; }
        [JsonPropertyName("shipments")]
        public List<Shipment> Shipments { get; set; } = new List<Shipment>();
        [JsonPropertyName("transaction_reference")]
        public string TransactionReference { get; set; }
    }
}
