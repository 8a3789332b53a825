/*
 * Reads JSON into IPayment objects; writing is turned off. ReadJson picks the concrete type
 * through Create and drops properties whose names contain a double underscore. It then populates
 * the instance with a fresh serializer. Last, it copies each JSON property that has no matching
 * CLR property into the payment's Properties by token type.
 */
using System;
using System.Linq;
using System.Reflection;
using EPiServer.Commerce.Order;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Core.Features;
using Mediachase.Commerce.Extensions;
using Mediachase.Commerce.Orders.Internal;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Mediachase.Commerce.Orders
{
	[ServiceConfiguration(typeof(JsonConverter))]
	public class PaymentConverter : JsonConverter
	{
		private readonly Injected<IFeatureSwitch> _featureSwitch;
		private readonly Injected<PaymentFactory> _paymentFactory;

		public override bool CanWrite => false;

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			if (reader.TokenType == JsonToken.Null)
			{
				return null;
			}

			var jObject = JObject.Load(reader);

			// Create sees the object before any property is removed, so ImplementationClass is
			// still present.
			var paymentInfo = Create(jObject, objectType);

			//Remove Additional Properties properties before we populate which only have a get method that would throw an exception during a populate
			var additionalPropertiesFields = jObject.Children<JProperty>().Where(property => property.Name.Contains("__")).Select(x => x.Name).ToArray();
			RemoveFields(jObject, additionalPropertiesFields);

			// The original reader is already past the object, so a new reader is made over the
			// loaded object, with the same culture, date and float settings.
			var paymentReader = jObject.CreateReader();
			paymentReader.Culture = reader.Culture;
			paymentReader.DateParseHandling = reader.DateParseHandling;
			paymentReader.DateTimeZoneHandling = reader.DateTimeZoneHandling;
			paymentReader.FloatParseHandling = reader.FloatParseHandling;
			// Only the contract resolver is set, so converters and other settings of the outer
			// serializer are not used while populating.
			var js = JsonSerializer.Create(new JsonSerializerSettings { ContractResolver = new PaymentContractResolver() });

			js.Populate(paymentReader, paymentInfo);

			//Add dynamic properties not defined on the Payment implmentation
			foreach (var property in jObject.Properties())
			{
				// GetProperty matches names case-sensitively, so a JSON name that differs from a
				// CLR property only in case is also stored in Properties.
				var propInfo = paymentInfo.GetType().GetProperty(property.Name);
				if (propInfo is null)
				{
					// Tokens of any other type, such as objects, arrays or nulls, are skipped and
					// not stored.
					var propertyType = jObject[property.Name].Type;
					//We need to manually convert for now more data types can be added in the future
					//Boolean
					if (propertyType == JTokenType.Boolean)
					{
						paymentInfo.Properties[property.Name] = (bool)jObject[property.Name];
					}
					//DateTime
					else if (propertyType == JTokenType.Date)
					{
						paymentInfo.Properties[property.Name] = (DateTime)jObject[property.Name];
					}
					// Float
					else if (propertyType == JTokenType.Float)
					{
						paymentInfo.Properties[property.Name] = (float)jObject[property.Name];
					}
					//Guid
					else if (propertyType == JTokenType.Guid)
					{
						paymentInfo.Properties[property.Name] = (Guid)jObject[property.Name];
					}
					//Integer
					else if (propertyType == JTokenType.Integer)
					{
						// Values beyond the int range, such as 3000000000, are kept as long.
						var integerValue = (long)jObject[property.Name];
						paymentInfo.Properties[property.Name] = integerValue >= int.MinValue && integerValue <= int.MaxValue ? (object)(int)integerValue : integerValue;
					}
					//String
					else if (propertyType == JTokenType.String)
					{
						paymentInfo.Properties[property.Name] = (string)jObject[property.Name];
					}
				}
			}

			return paymentInfo;
		}

		public override bool CanConvert(Type objectType)
		{
			return typeof(IPayment).IsAssignableFrom(objectType);
		}

		/// <summary>
		/// Uses objectType when ImplementationClass is missing, empty or not resolvable by
		/// Type.GetType. It also uses objectType when the name is a Payment subclass and serialized
		/// carts are enabled. Otherwise it builds the named type, even with that feature on.
		/// </summary>
		private IPayment Create(JObject jObject, Type objectType)
		{
			var implementationClass = (string)jObject["ImplementationClass"];

			if (string.IsNullOrEmpty(implementationClass))
			{
				return _paymentFactory.Service(objectType);
			}

			var implType = Type.GetType(implementationClass);

			if (implType is null)
			{
				return _paymentFactory.Service(objectType);
			}

			var isPaymentType = typeof(Payment).IsAssignableFrom(implType);

			if (isPaymentType && _featureSwitch.Service.IsSerializedCartsEnabled())
			{
				return _paymentFactory.Service(objectType);
			}

			return _paymentFactory.Service(implType);
		}

		private static void RemoveFields(JToken token, string[] fields)
		{
			if (token is not JContainer container)
			{
				return;
			}

			// Matches are collected first, since removing properties while enumerating Children
			// would change the sequence being walked.
			var removeList = new System.Collections.Generic.List<JToken>();
			foreach (var el in container.Children())
			{
				if (el is JProperty p && fields.Contains(p.Name))
				{
					removeList.Add(el);
				}
			}

			foreach (var el in removeList)
			{
				el.Remove();
			}
		}
	}
}
