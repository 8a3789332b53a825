/*
 * Describes one configuration entry that pairs a meta class name with a type name, reading and
 * writing both through the base ConfigurationElement indexer using static property descriptors.
 * The metaClass value is the entry's key, and type falls back to the MetaObject type name when the
 * attribute is omitted.
 */
using System;
using System.Configuration;
namespace Mediachase.BusinessFoundation.Data.Meta.Configuration
{
	public class MetaObjectInstanceElement : ConfigurationElement
	{
		/// <summary>
		/// metaClass is both required and the key the collection uses to identify entries; its
		/// default is the empty string.
		/// </summary>
		private static readonly ConfigurationProperty _propMetaClass = new ConfigurationProperty("metaClass", typeof(string), "", ConfigurationPropertyOptions.IsRequired | ConfigurationPropertyOptions.IsKey);

		private static readonly ConfigurationProperty _propType = new ConfigurationProperty("type", typeof(string), "Mediachase.BusinessFoundation.Data.Meta.MetaObject, Mediachase.BusinessFoundation.Data", ConfigurationPropertyOptions.IsRequired);

		private static ConfigurationPropertyCollection _properties;
		[ConfigurationProperty("metaClass", IsKey = true, DefaultValue = "")]
		public string MetaClass
		{
			get
			{
				return (string)base[MetaObjectInstanceElement._propMetaClass];
			}
			set
			{
				base[MetaObjectInstanceElement._propMetaClass] = value;
			}
		}
		[ConfigurationProperty("type", DefaultValue = "Mediachase.BusinessFoundation.Data.Meta.MetaObject, Mediachase.BusinessFoundation.Data")]
		public string Type
		{
			get
			{
				return (string)base[MetaObjectInstanceElement._propType];
			}
			set
			{
				base[MetaObjectInstanceElement._propType] = value;
			}
		}
		static MetaObjectInstanceElement()
		{
			MetaObjectInstanceElement._properties = new ConfigurationPropertyCollection();
			MetaObjectInstanceElement._properties.Add(MetaObjectInstanceElement._propMetaClass);
			MetaObjectInstanceElement._properties.Add(MetaObjectInstanceElement._propType);
		}
		public MetaObjectInstanceElement()
		{
		}
		/// <summary>
		/// Builds an entry in code, for example new MetaObjectInstanceElement("Contact", typeName),
		/// ready to pass to the collection's Add.
		/// </summary>
		public MetaObjectInstanceElement(string MetaClass, string Type)
		{
			this.MetaClass = MetaClass;
			this.Type = Type;
		}
	}
}
