using System.Text.Json.Serialization;

namespace EPiServer.Commerce.Bolt.Models
{
    /// <summary>
    /// A cart line; amounts are whole numbers in minor units, like the cart's.
    /// </summary>
    public class LineItem
    {
        [JsonPropertyName("reference")]
        public string Reference { get; set; }
        [JsonPropertyName("name")]
        public string Name { get; set; }
        [JsonPropertyName("sku")]
        public string Sku { get; set; }
        [JsonPropertyName("quantity")]
        public long Quantity { get; set; }
        [JsonPropertyName("unit_price")]
        public long UnitPrice { get; set; }
        [JsonPropertyName("total_amount")]
        public long TotalAmount { get; set; }
    }

    /// <summary>
    /// A discount taken off the cart.
    /// </summary>
    public class Discount
    {
        [JsonPropertyName("amount")]
        public long Amount { get; set; }
        [JsonPropertyName("code")]
        public string Code { get; set; }
        [JsonPropertyName("description")]
        public string Description { get; set; }
    }

    /// <summary>
    /// An extra product offered with the cart.
    /// </summary>
    public class AddOn
    {
        [JsonPropertyName("product_id")]
        public string ProductId { get; set; }
        [JsonPropertyName("name")]
        public string Name { get; set; }
        [JsonPropertyName("price")]
        public long Price { get; set; }
    }
}
