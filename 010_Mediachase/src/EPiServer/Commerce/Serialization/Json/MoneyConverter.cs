/*
 * Read-only Newtonsoft.Json converter that builds Money from an object with Amount and Currency
 * properties. Because CanWrite is false, writing Money is left to the serializer's normal
 * handling.
 */
using EPiServer.ServiceLocation;
using Mediachase.Commerce;
using Newtonsoft.Json;
using System;

namespace EPiServer.Commerce.Serialization.Json
{
    [ServiceConfiguration(typeof(JsonConverter))]
    public class MoneyConverter : JsonConverter
    {
        public override bool CanConvert(System.Type objectType)
        {
            return objectType == typeof(Money);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var dto = serializer.Deserialize<MoneyDto>(reader);
            // A JSON null gives default(Money). A missing or null Amount becomes 0, so an object
            // that carries only a currency reads as zero in that currency.
            return dto is null ? default(Money) : new Money(dto.Amount.GetValueOrDefault(), dto.Currency);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) => throw new NotSupportedException();

        public override bool CanWrite => false;

        private class MoneyDto
        {
            public Decimal? Amount { get; set; }
            public Currency Currency { get; set; }
        }
    }
}
