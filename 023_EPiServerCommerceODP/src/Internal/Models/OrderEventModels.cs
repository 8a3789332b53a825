using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace EPiServer.Commerce.ODP.Internal.Models
{
    /// <summary>
    /// Who placed the order: the customer's commerce id, the identifier the customer export
    /// creates on the platform.
    /// </summary>
    public class OrderEventIdentifiers
    {
        [JsonPropertyName("commerce_cloud_id")]
        public string CommerceCloudId { get; set; }
    }

    /// <summary>
    /// The order an event tells of, with its amounts in the order's currency.
    /// </summary>
    public class OrderEventDataOrder
    {
        [JsonPropertyName("order_id")]
        public string OrderId { get; set; }

        [JsonPropertyName("total")]
        public decimal Total { get; set; }

        [JsonPropertyName("currency")]
        public string Currency { get; set; }

        [JsonPropertyName("items")]
        public List<OrderEventDataOrderItem> Items { get; set; } = new List<OrderEventDataOrderItem>();
    }

    /// <summary>
    /// One line of an order: the product code, quantity and price.
    /// </summary>
    public class OrderEventDataOrderItem
    {
        [JsonPropertyName("product_id")]
        public string ProductId { get; set; }

        [JsonPropertyName("quantity")]
        public decimal Quantity { get; set; }

        [JsonPropertyName("price")]
        public decimal Price { get; set; }
    }
}
