using System.Text.Json.Serialization;

namespace EPiServer.Commerce.Bolt.Models
{
    /// <summary>
    /// An amount in minor units (cents) with its currency.
    /// </summary>
    public class Amount
    {
        [JsonPropertyName("amount")]
        public long Value { get; set; }
        [JsonPropertyName("currency")]
        public string Currency { get; set; }
    }

    /// <summary>
    /// Request body for capturing an authorized transaction, in whole or in part.
    /// </summary>
    public class Capture
    {
        [JsonPropertyName("transaction_reference")]
        public string TransactionReference { get; set; }
        [JsonPropertyName("amount")]
        public long Amount { get; set; }
        [JsonPropertyName("currency")]
        public string Currency { get; set; }
    }

    /// <summary>
    /// Request body for refunding a captured transaction, in whole or in part.
    /// </summary>
    public class Refund
    {
        [JsonPropertyName("transaction_reference")]
        public string TransactionReference { get; set; }
        [JsonPropertyName("amount")]
        public long Amount { get; set; }
        [JsonPropertyName("currency")]
        public string Currency { get; set; }
    }

    /// <summary>
    /// One capture made on a transaction.
    /// </summary>
    public class CaptureView
    {
        [JsonPropertyName("id")]
        public string Id { get; set; }
        [JsonPropertyName("status")]
        public string Status { get; set; }
        [JsonPropertyName("amount")]
        public Amount Amount { get; set; }
    }

    /// <summary>
    /// The state of a transaction's authorization.
    /// </summary>
    public class Authorization
    {
        [JsonPropertyName("status")]
        public string Status { get; set; }
        [JsonPropertyName("reason")]
        public string Reason { get; set; }
    }

    /// <summary>
    /// The shopper on either side of a transaction.
    /// </summary>
    public class ConsumerSelfView
    {
        [JsonPropertyName("id")]
        public string Id { get; set; }
        [JsonPropertyName("first_name")]
        public string FirstName { get; set; }
        [JsonPropertyName("last_name")]
        public string LastName { get; set; }
    }

    public class Merchant
    {
        [JsonPropertyName("public_id")]
        public string PublicId { get; set; }
        [JsonPropertyName("description")]
        public string Description { get; set; }
    }

    /// <summary>
    /// The risk review raised on a transaction.
    /// </summary>
    public class ReviewTicket
    {
        [JsonPropertyName("id")]
        public string Id { get; set; }
        [JsonPropertyName("status")]
        public string Status { get; set; }
    }

    /// <summary>
    /// One part of a transaction's amount and what it went to.
    /// </summary>
    public class Splits
    {
        [JsonPropertyName("amount")]
        public Amount Amount { get; set; }
        [JsonPropertyName("type")]
        public string Type { get; set; }
    }

    public class Logo
    {
        [JsonPropertyName("domain")]
        public string Domain { get; set; }
        [JsonPropertyName("resource")]
        public string Resource { get; set; }
    }

    /// <summary>
    /// How the shopper is reached: e-mail and phone.
    /// </summary>
    public class UserIdentifier
    {
        [JsonPropertyName("email")]
        public string Email { get; set; }
        [JsonPropertyName("phone")]
        public string Phone { get; set; }
    }

    /// <summary>
    /// Who the shopper is: first and last name.
    /// </summary>
    public class UserIdentity
    {
        [JsonPropertyName("first_name")]
        public string FirstName { get; set; }
        [JsonPropertyName("last_name")]
        public string LastName { get; set; }
    }
}
