using System;
using Mediachase.MetaDataPlus;
using Newtonsoft.Json;
using EPiServer.ServiceLocation;

namespace EPiServer.Commerce.Serialization.Json
{
    /// <summary>
    /// Json converter for handling the custom <see cref="MetaStringDictionary"/>.
    /// </summary>
    [ServiceConfiguration(typeof(JsonConverter))]
    public class MetaStringDictionaryJsonConverter : JsonConverter
    {
        /// <summary>
        /// Determines whether this instance can convert the specified object type.
        /// </summary>
        public override bool CanConvert(System.Type objectType)
        {
            // Subclasses of MetaStringDictionary also match, so ReadJson has to construct the
            // requested derived type rather than the base.
            return typeof(MetaStringDictionary).IsAssignableFrom(objectType);
        }

        /// <summary>
        /// Reads the JSON representation of the object.
        /// </summary>
        /// <param name="reader">The <see cref="Newtonsoft.Json.JsonReader"/> to read from.</param>
        /// <param name="objectType">Type of the object.</param>
        /// <param name="existingValue">The existing value of object being read.</param>
        /// <param name="serializer">The calling serializer.</param>
        /// <returns>The object value.</returns>
        /// <exception cref="Newtonsoft.Json.JsonSerializationException">Unexpected JSON token when reading MetaStringDictionary.</exception>
        public override object? ReadJson(JsonReader reader, System.Type objectType, object? existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
                return null;

            // A dictionary already held by the target property is filled in place; entries read
            // here are added to whatever it already contains.
            var value = existingValue as MetaStringDictionary;
            if (value == null)
                value = objectType == typeof(MetaStringDictionary) ? new MetaStringDictionary() : (MetaStringDictionary)Activator.CreateInstance(objectType);

            if (reader.TokenType != JsonToken.StartObject)
                throw new JsonSerializationException($"Unexpected JSON token when reading {nameof(MetaStringDictionary)}. Expected {nameof(JsonToken.StartObject)}, got {reader.TokenType}, path: {reader.Path}.");

            // Moves past StartObject onto the first property name; an empty object lands straight
            // on EndObject and returns an empty dictionary.
            reader.Read();
            while (reader.TokenType != JsonToken.EndObject)
            {
                // Each pass expects a property name followed by a string value; a nested object or
                // array value breaks that pairing, since only one token is consumed per value.
                var key = (string)reader.Value;
                reader.Read();
                var v = (string)reader.Value;
                // A key repeated in the JSON reaches Add twice, so the dictionary's Add decides
                // whether that throws or overwrites.
                value.Add(key, v);
                reader.Read();
            }

            return value;
        }

        /// <summary>
        /// Writes the JSON representation of the object.
        /// </summary>
        /// <param name="writer">The <see cref="Newtonsoft.Json.JsonWriter"/> to write to.</param>
        /// <param name="value">The value.</param>
        /// <param name="serializer">The calling serializer.</param>
        public override void WriteJson(JsonWriter writer, object? value, JsonSerializer serializer)
        {
            var stringDictionary = value as MetaStringDictionary;
            if (stringDictionary == null)
            {
                // Anything that is not a MetaStringDictionary, including null, is written as JSON
                // null, which mirrors the null check in ReadJson.
                writer.WriteNull();
                return;
            }

            writer.WriteStartObject();

            foreach (string key in stringDictionary.Keys)
            {
                writer.WritePropertyName(key);
                writer.WriteValue(stringDictionary[key]);
            }

            writer.WriteEndObject();
        }
    }
}
