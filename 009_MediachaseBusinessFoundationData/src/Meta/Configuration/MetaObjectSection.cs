/*
 * Defines the configuration section for meta object settings: the instances and types collections
 * plus list size, cache and SP optimization options. Each property reads and writes through the
 * base indexer using a static descriptor. The static constructor registers all seven descriptors
 * in the collection that Properties returns, and the configuration system recognizes only
 * attributes registered there. When an attribute is absent, its descriptor's default applies.
 */
using System.Configuration;
namespace Mediachase.BusinessFoundation.Data.Meta.Configuration
{
	public class MetaObjectSection : ConfigurationSection
	{
		private static ConfigurationPropertyCollection _properties = new ConfigurationPropertyCollection();

		/// <summary>
		/// maxListObject defaults to int.MaxValue (2147483647), which matches the DefaultValue on
		/// MaxListObject.
		/// </summary>
		private static readonly ConfigurationProperty _propMaxListObject = new ConfigurationProperty("maxListObject", typeof(int), int.MaxValue, ConfigurationPropertyOptions.None);

		private static readonly ConfigurationProperty _propUseCache = new ConfigurationProperty("useCache", typeof(bool), false, ConfigurationPropertyOptions.None);

		/// <summary>
		/// cacheItemExpiration defaults to 30 when the attribute is absent. The value is stored and
		/// returned here without a range check, so zero or negative values pass through.
		/// </summary>
		private static readonly ConfigurationProperty _propCacheItemExpiration = new ConfigurationProperty("cacheItemExpiration", typeof(int), 30, ConfigurationPropertyOptions.None);

		private static readonly ConfigurationProperty _propUseSPOptimization = new ConfigurationProperty("useSpOptimization", typeof(bool), false, ConfigurationPropertyOptions.None);

		private static readonly ConfigurationProperty _propSPItemExpiration = new ConfigurationProperty("spItemExpiration", typeof(int), 10080, ConfigurationPropertyOptions.None);

		/// <summary>
		/// Marked IsDefaultCollection, as is the types descriptor below, so entries are read from
		/// the section element directly rather than from a named wrapper element.
		/// </summary>
		private static readonly ConfigurationProperty _propMetaObjectInstances = new ConfigurationProperty("instances", typeof(MetaObjectInstanceElementCollection), null, ConfigurationPropertyOptions.IsDefaultCollection);

		private static readonly ConfigurationProperty _propMetaObjectTypes = new ConfigurationProperty("types", typeof(TypeElementCollection), null, ConfigurationPropertyOptions.IsDefaultCollection);
		protected override ConfigurationPropertyCollection Properties
		{
			get
			{
				return MetaObjectSection._properties;
			}
		}
		[ConfigurationProperty("instances", IsDefaultCollection = true)]
		public MetaObjectInstanceElementCollection Instances
		{
			get
			{
				// Returns the collection object that the configuration system builds. With no
				// setter, entries change only through the collection's own Add and Remove methods.
				return (MetaObjectInstanceElementCollection)base[MetaObjectSection._propMetaObjectInstances];
			}
		}
		[ConfigurationProperty("types", IsDefaultCollection = true)]
		public TypeElementCollection Types
		{
			get
			{
				return (TypeElementCollection)base[MetaObjectSection._propMetaObjectTypes];
			}
		}
		[ConfigurationProperty("maxListObject", DefaultValue = 2147483647)]
		public int MaxListObject
		{
			get
			{
				return (int)base[MetaObjectSection._propMaxListObject];
			}
			set
			{
				base[MetaObjectSection._propMaxListObject] = value;
			}
		}
		[ConfigurationProperty("useCache", DefaultValue = false)]
		public bool UseCache
		{
			get
			{
				return (bool)base[MetaObjectSection._propUseCache];
			}
			set
			{
				base[MetaObjectSection._propUseCache] = value;
			}
		}
		[ConfigurationProperty("cacheItemExpiration", DefaultValue = 30)]
		public int CacheItemExpiration
		{
			get
			{
				return (int)base[MetaObjectSection._propCacheItemExpiration];
			}
			set
			{
				base[MetaObjectSection._propCacheItemExpiration] = value;
			}
		}
		[ConfigurationProperty("useSpOptimization", DefaultValue = false)]
		public bool UseSPOptimization
		{
			get
			{
				return (bool)base[MetaObjectSection._propUseSPOptimization];
			}
			set
			{
				base[MetaObjectSection._propUseSPOptimization] = value;
			}
		}
		[ConfigurationProperty("spItemExpiration", DefaultValue = 10080)]
		public int SPItemExpiration
		{
			get
			{
				return (int)base[MetaObjectSection._propSPItemExpiration];
			}
			set
			{
				base[MetaObjectSection._propSPItemExpiration] = value;
			}
		}
		/// <summary>
		/// The order of the Add calls fixes the order of properties in the collection. A descriptor
		/// left out here would make its attribute unrecognized when the section is read.
		/// </summary>
		static MetaObjectSection()
		{
			MetaObjectSection._properties.Add(MetaObjectSection._propMetaObjectInstances);
			MetaObjectSection._properties.Add(MetaObjectSection._propMetaObjectTypes);
			MetaObjectSection._properties.Add(MetaObjectSection._propMaxListObject);
			MetaObjectSection._properties.Add(MetaObjectSection._propUseCache);
			MetaObjectSection._properties.Add(MetaObjectSection._propCacheItemExpiration);
			MetaObjectSection._properties.Add(MetaObjectSection._propUseSPOptimization);
			MetaObjectSection._properties.Add(MetaObjectSection._propSPItemExpiration);
		}
		public MetaObjectSection()
		{
		}
	}
}
