/*
 * Plain data classes that map login options and a merchant division's settings to and from
 * snake_case JSON through System.Text.Json attributes. They hold no behaviour of their own. Each
 * JSON name is set explicitly, so renaming a C# property leaves the wire format unchanged.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace EPiServer.Commerce.Bolt.Models
{
    /// <summary>
    /// Both lists start empty, so they stay empty rather than null when the JSON leaves the
    /// property out. An explicit JSON null still sets them to null.
    /// </summary>
    public class LoginView
    {
        [JsonPropertyName("actions")]
        public List<string> Actions { get; set; } = new List<string>();

        [JsonPropertyName("methods")]
        public List<string> Methods { get; set; } = new List<string>();
    }

    /// <summary>
    /// Most members are URL or identifier strings, which stay null when the JSON leaves them out.
    /// The bool flags default to false in that case.
    /// </summary>
    public class MerchantDivision
    {
        [JsonPropertyName("account_page_url")]
        public string AccountPageUrl { get; set; }

        [JsonPropertyName("debug_url")]
        public string DebugUrl { get; set; }

        [JsonPropertyName("description")]
        public string Description { get; set; }

        [JsonPropertyName("display_name")]
        public string DisplayName { get; set; }

        [JsonPropertyName("get_account_url")]
        public string GetAccountUrl { get; set; }

        [JsonPropertyName("hook_type")]
        public string HookType { get; set; }

        [JsonPropertyName("hook_url")]
        public string HookUrl { get; set; }

        [JsonPropertyName("id")]
        public string Id { get; set; }

        [JsonPropertyName("ios_app_name")]
        public string IosAppName { get; set; }

        [JsonPropertyName("is_provisioned")]
        public bool IsProvisioned { get; set; }

        [JsonPropertyName("is_universal_merchant_api")]
        public bool IsUniversalMerchantApi { get; set; }

        [JsonPropertyName("is_webhooks_v2")]
        public bool IsWebhooksV2 { get; set; }

        /// <summary>
        /// Logo and LogoDashboard share the Logo type but are read from two different JSON keys.
        /// </summary>
        [JsonPropertyName("logo")]
        public Logo Logo { get; set; }

        [JsonPropertyName("logo_dashboard")]
        public Logo LogoDashboard { get; set; }

        /// <summary>
        /// MerchantId is a separate string from this division's own Id and PublicId, so the three
        /// are not interchangeable.
        /// </summary>
        [JsonPropertyName("merchant_id")]
        public string MerchantId { get; set; }

        [JsonPropertyName("merchant_sms_autoreply")]
        public string MerchantSmsAutoreply { get; set; }

        [JsonPropertyName("merchant_sms_number")]
        public string MerchantSmsNumber { get; set; }

        [JsonPropertyName("mobile_app_domain_url")]
        public string MobileAppDomainUrl { get; set; }

        [JsonPropertyName("oauth_logout_url")]
        public string OauthLogoutUrl { get; set; }

        [JsonPropertyName("oauth_redirect_url")]
        public string OauthRedirectUrl { get; set; }

        [JsonPropertyName("platform")]
        public string Platform { get; set; }

        [JsonPropertyName("privacy_policy_url")]
        public string PrivacyPolicyUrl { get; set; }

        [JsonPropertyName("product_info_url")]
        public string ProductInfoUrl { get; set; }

        [JsonPropertyName("public_id")]
        public string PublicId { get; set; }

        [JsonPropertyName("sfcc_site_id")]
        public string SfccSiteId { get; set; }

        [JsonPropertyName("shipping_and_tax_url")]
        public string ShippingAndTaxUrl { get; set; }

        [JsonPropertyName("shipping_url")]
        public string ShippingUrl { get; set; }

        [JsonPropertyName("support_page_url")]
        public string SupportPageUrl { get; set; }

        [JsonPropertyName("tax_url")]
        public string TaxUrl { get; set; }

        [JsonPropertyName("terms_of_service_url")]
        public string TermsOfServiceUrl { get; set; }

        [JsonPropertyName("universal_merchant_api_url")]
        public string UniversalMerchantApiUrl { get; set; }

        [JsonPropertyName("update_cart_url")]
        public string UpdateCartUrl { get; set; }

        [JsonPropertyName("validate_additional_account_data_url")]
        public string ValidateAdditionalAccountDataUrl { get; set; }

        /// <summary>
        /// Starts as an empty list, so callers can enumerate it without a null check when the key
        /// is missing.
        /// </summary>
        [JsonPropertyName("webhook_urls")]
        public List<string> WebhookUrls { get; set; } = new List<string>();
    }
}
