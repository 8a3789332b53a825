/*
 * Data classes for a payment transaction and its parts, such as shipment, store pickup, risk and
 * decision data, plus the request body for voiding a transaction. All are mapped to snake_case
 * JSON by System.Text.Json attributes. Transaction nests Amount, MerchantDivision, OrderDecision,
 * RiskInsight and other models, so one deserialisation fills the whole object graph. Void is the
 * request type that IApiService.VoidAsync takes, and Transaction is what VoidAsync, CaptureAsync
 * and RefundAsync return.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace EPiServer.Commerce.Bolt.Models
{
    /// <summary>
    /// Score is held as a string rather than a number, so any numeric use needs parsing first.
    /// DecisionFactors starts empty and stays empty when the key is missing.
    /// </summary>
    public class OrderDecision
    {
        [JsonPropertyName("score")]
        public string Score { get; set; }

        [JsonPropertyName("decision_factors")]
        public List<string> DecisionFactors { get; set; } = new List<string>();
    }

    public class RiskInsight
    {
        [JsonPropertyName("available")]
        public bool Available { get; set; }

        /// <summary>
        /// FraudProbability is an int, so a fractional JSON value such as 0.5 makes deserialisation
        /// throw instead of rounding.
        /// </summary>
        [JsonPropertyName("fraud_probability")]
        public int FraudProbability { get; set; }

        [JsonPropertyName("decision_factors")]
        public List<string> DecisionFactors { get; set; } = new List<string>();
    }

    public class Shipment
    {
        [JsonPropertyName("carrier")]
        public string Carrier { get; set; }

        /// <summary>
        /// Cost is a long while TaxAmount is an int, so a tax value above 2,147,483,647 cannot be
        /// deserialised into TaxAmount.
        /// </summary>
        [JsonPropertyName("cost")]
        public long Cost { get; set; }

        [JsonPropertyName("discount_by_membership")]        
        public bool DiscountByMembership { get; set; }

        [JsonPropertyName("estimated_delivery_date")]
        public string EstimatedDeliveryDate { get; set; }

        [JsonPropertyName("expedited")]
        public bool Expedited { get; set; }

        [JsonPropertyName("package_depth")]
        public int PackageDepth { get; set; }

        [JsonPropertyName("package_dimension_unit")]
        public string PackageDimensionUnit { get; set; }

        [JsonPropertyName("package_height")]
        public int PackageHeight { get; set; }

        [JsonPropertyName("package_type")]
        public string PackageType { get; set; }

        [JsonPropertyName("package_width")]
        public int PackageWidth { get; set; }

        [JsonPropertyName("service")]
        public string Service { get; set; }

        /// <summary>
        /// The address can arrive inline as a CreateAddress and also as ShippingAddressId. Nothing
        /// here requires either one to be set.
        /// </summary>
        [JsonPropertyName("shipping_address")]
        public CreateAddress ShippingAddress { get; set; }

        [JsonPropertyName("shipping_address_id")]
        public string ShippingAddressId { get; set; }

        [JsonPropertyName("shipping_method")]
        public string ShippingMethod { get; set; }

        [JsonPropertyName("tax_amount")]
        public int TaxAmount { get; set; }

        [JsonPropertyName("tax_code")]
        public string TaxCode { get; set; }

        /// <summary>
        /// TaxWeight carries the JSON total_weight value; the C# name and the JSON key differ, so
        /// code that reads the weight must use TaxWeight.
        /// </summary>
        [JsonPropertyName("total_weight")]
        public int TaxWeight { get; set; }

        [JsonPropertyName("type")]
        public string Type { get; set; }
    }

    public class StoreShipment
    {
        [JsonPropertyName("cart_shipment")]
        public Shipment Shipment { get; set; }

        [JsonPropertyName("distance")]
        public string Distance { get; set; }

        [JsonPropertyName("distance_unit")]
        public string DistanceUnit { get; set; }

        [JsonPropertyName("in_store_pickup_address")]
        public CreateAddress InStorePickupAddress { get; set; }

        /// <summary>
        /// PickupWidowCLose maps to pickup_window_close and pairs with PickupWindowOpen. Both are
        /// ints that read as 0 when absent.
        /// </summary>
        [JsonPropertyName("pickup_window_close")]
        public int PickupWidowCLose { get; set; }

        [JsonPropertyName("pickup_window_open")]
        public int PickupWindowOpen { get; set; }

        [JsonPropertyName("store_name")]
        public string StoreName { get; set; }
    }

    public class Transaction
    {
        [JsonPropertyName("amount")]
        public Amount Amount { get; set; }

        [JsonPropertyName("authorization")]
        public Authorization Authorization { get; set; }

        [JsonPropertyName("capture")]
        public CaptureView Capture { get; set; }

        [JsonPropertyName("credit")]
        public CreditStatus CreditStatus { get; set; }

        /// <summary>
        /// Date is nullable, so a missing or null date reads as null. LastViewedUtc is a plain long
        /// and reads as 0 in the same case.
        /// </summary>
        [JsonPropertyName("date")]
        public long? Date { get; set; }

        [JsonPropertyName("from_consumer")]
        public ConsumerSelfView FromConsumer { get; set; }

        [JsonPropertyName("from_credit_card")]
        public CreditCardView FromCreditCard { get; set; }

        [JsonPropertyName("id")]
        public string Id { get; set; }

        [JsonPropertyName("indemnification_decision")]
        public string IndemnificationDecision { get; set; }

        [JsonPropertyName("indemnification_reason")]
        public string IndemnificationReason { get; set; }

        [JsonPropertyName("last4")]
        public string LastFour { get; set; }

        [JsonPropertyName("last_viewed_utc")]
        public long LastViewedUtc { get; set; }

        [JsonPropertyName("merchant")]
        public Merchant Merchant { get; set; }

        [JsonPropertyName("merchant_division")]
        public MerchantDivision MerchantDivision { get; set; }

        [JsonPropertyName("merchant_order_number")]
        public string MerchantOrderNumber { get; set; }

        [JsonPropertyName("order_decision")]
        public OrderDecision OrderDecision { get; set; }

        [JsonPropertyName("processor")]
        public string Processor { get; set; }

        [JsonPropertyName("reference")]
        public string Reference { get; set; }

        [JsonPropertyName("requested_refund_amount")]
        public Amount RequestedRefundAmount { get; set; }

        [JsonPropertyName("review_ticket")]
        public ReviewTicket ReviewTicket { get; set; }

        [JsonPropertyName("risk_insights")]
        public RiskInsight RiskInsights { get; set; }

        [JsonPropertyName("risk_review_status")]
        public string RiskReviewStatus { get; set; }

        [JsonPropertyName("status")]
        public string Status { get; set; }

        [JsonPropertyName("to_consumer")]
        public ConsumerSelfView ToConsumer { get; set; }

        [JsonPropertyName("to_credit_card")]
        public CreditCardView ToCreditCard { get; set; }

        [JsonPropertyName("total_refund_amount")]
        public Amount TotalRefundAmount { get; set; }

        [JsonPropertyName("type")]
        public string Type { get; set; }

        [JsonPropertyName("view_status")]
        public string ViewStatus { get; set; }

        /// <summary>
        /// The serializer ignores ErrorMessage, so it is never read from or written to the JSON and
        /// only calling code sets it.
        /// </summary>
        [JsonIgnore]
        public string ErrorMessage { get; set; }

        /// <summary>
        /// Captures holds a list of capture views alongside the single Capture property. Both lists
        /// start empty, so enumeration needs no null check when their keys are missing.
        /// </summary>
        [JsonPropertyName("captures")]
        public List<CaptureView> Captures { get; set; } = new List<CaptureView>();

        [JsonPropertyName("splits")]
        public List<Splits> Splits { get; set; } = new List<Splits>();
    }

    internal class TransactionDetails
    {
    }

    public class TransactionRejection
    {
        [JsonPropertyName("auth_rejection_detail")]
        public AuthRejection AuthRejectionDetail { get; set; }
    }

    public class Void
    {
        /// <summary>
        /// A void request names the transaction through CreditCardTransactionId and
        /// TransactionReference. Both are plain strings, and nothing here checks that either one is
        /// present.
        /// </summary>
        [JsonPropertyName("credit_card_transaction_id")]
        public string CreditCardTransactionId { get; set; }

        /// <summary>
        /// SkipHhookNotification is the property for skip_hook_notification and is false unless
        /// set.
        /// </summary>
        [JsonPropertyName("skip_hook_notification")]
        public bool SkipHhookNotification { get; set; }

        [JsonPropertyName("transaction_reference")]
        public string TransactionReference { get; set; }
    }
}
