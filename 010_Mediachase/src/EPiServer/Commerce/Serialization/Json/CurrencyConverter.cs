/*
 * Newtonsoft.Json converter that reads and writes Currency as its bare currency-code string.
 */
using EPiServer.ServiceLocation;
using Mediachase.Commerce;
using Newtonsoft.Json;

namespace EPiServer.Commerce.Serialization.Json
{
    [ServiceConfiguration(typeof(JsonConverter))]
    public class CurrencyConverter : JsonConverter
    {
        public override bool CanConvert(System.Type objectType)
        {
            return objectType == typeof(Currency);
        }

        public override object ReadJson(JsonReader reader, System.Type objectType, object existingValue, JsonSerializer serializer)
        {
            var currencyCode = reader.Value as string;
            // A null, non-string or empty token becomes default(Currency) instead of throwing.
            return !string.IsNullOrEmpty(currencyCode) ? new Currency(currencyCode) : default(Currency);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // Anything that is not a Currency, including null, is written as an empty string.
            var currencyCode = value is Currency currency ? currency.CurrencyCode : string.Empty;
            writer.WriteValue(currencyCode);
        }
    }
}
