/*
 * Defines the uploader's context settings section: two key names, three integer size settings and
 * the filter and content type collections. The static constructor builds one ConfigurationProperty
 * per setting and gathers them into a shared collection. Properties returns that collection, so
 * each typed property reads and writes through its matching descriptor via the base indexer.
 * Attributes left out of the configuration file fall back to the defaults given in those
 * descriptors.
 */
using System;
using System.Configuration;

namespace Mediachase.FileUploader.Configuration
{
	/// <summary>
	/// Summary description for FileUploaderContextSection.
	/// </summary>
	public class FileUploaderContextSection : ConfigurationSection
	{
		#region Private Fields
		/// <summary>
		/// Shared by every instance and filled once by the static constructor, before any instance
		/// can read a value.
		/// </summary>
		private static ConfigurationPropertyCollection _properties;
		private static readonly ConfigurationProperty _propSessionUidKey;
		private static readonly ConfigurationProperty _propTempFileStorageProviderKey;
		private static readonly ConfigurationProperty _propHttpPostMaxSize;
		private static readonly ConfigurationProperty _propHttpFileMaxSize;
		private static readonly ConfigurationProperty _propHttpPostBufferSize;
		private static readonly ConfigurationProperty _propFilters;
		private static readonly ConfigurationProperty _propContentTypes;
		#endregion

		static FileUploaderContextSection()
		{
			// StringValidator(1) sets a minimum length of one, so an empty sessionUidKey or
			// tempFileStorageProviderKey value fails validation instead of falling back to the
			// default.
			_propSessionUidKey = new ConfigurationProperty("sessionUidKey", typeof(string), "SessionUid", null, new StringValidator(1), ConfigurationPropertyOptions.None);
			_propTempFileStorageProviderKey = new ConfigurationProperty("tempFileStorageProviderKey", typeof(string), "TempFileStorageProvider", null, new StringValidator(1), ConfigurationPropertyOptions.None);
			// The size settings default to Int32.MaxValue when the attribute is omitted; they are
			// typed int, so configured values are limited to the Int32 range.
			_propHttpPostMaxSize = new ConfigurationProperty("httpPostMaxSize", typeof(int), Int32.MaxValue);
			_propHttpFileMaxSize = new ConfigurationProperty("httpFileMaxSize", typeof(int), Int32.MaxValue);
			_propHttpPostBufferSize = new ConfigurationProperty("httpPostBufferSize", typeof(int), 655360);
			// Both collections are created by the configuration system when the section is read;
			// Filters and ContentTypes expose them through getters only, so callers change their
			// entries rather than replace the collections.
			_propFilters = new ConfigurationProperty("filters", typeof(FilterElementCollection), null, ConfigurationPropertyOptions.IsDefaultCollection);
			_propContentTypes = new ConfigurationProperty("contentTypes", typeof(ContentTypeElementCollection), null, ConfigurationPropertyOptions.IsDefaultCollection);

			_properties = new ConfigurationPropertyCollection();
			_properties.Add(_propSessionUidKey);
			_properties.Add(_propTempFileStorageProviderKey);
			_properties.Add(_propHttpPostMaxSize);
			_properties.Add(_propHttpFileMaxSize);
			_properties.Add(_propHttpPostBufferSize);
			_properties.Add(_propFilters);
			_properties.Add(_propContentTypes);
		}

		public FileUploaderContextSection()
		{
		}

		protected override ConfigurationPropertyCollection Properties
		{
			get
			{
				return _properties;
			}
		}

		/// <summary>
		/// These attributes repeat the names and defaults of the static descriptors; because
		/// Properties is overridden, the descriptors built in the static constructor are the ones
		/// used, so a changed name or default must be changed in both places to keep them in step.
		/// </summary>
		[StringValidator(MinLength = 1)]
		[ConfigurationProperty("sessionUidKey", DefaultValue = "SessionUid")]
		public string SessionUidKey
		{
			get
			{
				return (string)this[_propSessionUidKey];
			}
			set
			{
				this[_propSessionUidKey] = value;
			}
		}

		[StringValidator(MinLength = 1)]
		[ConfigurationProperty("tempFileStorageProviderKey", DefaultValue = "TempFileStorageProvider")]
		public string TempFileStorageProviderKey
		{
			get
			{
				return (string)this[_propTempFileStorageProviderKey];
			}
			set
			{
				this[_propTempFileStorageProviderKey] = value;
			}
		}

		[ConfigurationProperty("httpPostMaxSize", DefaultValue = Int32.MaxValue)]
		public int HttpPostMaxSize
		{
			get
			{
				return (int)this[_propHttpPostMaxSize];
			}
			set
			{
				this[_propHttpPostMaxSize] = value;
			}
		}

		[ConfigurationProperty("httpFileMaxSize", DefaultValue = Int32.MaxValue)]
		public int HttpFileMaxSize
		{
			get
			{
				return (int)this[_propHttpFileMaxSize];
			}
			set
			{
				this[_propHttpFileMaxSize] = value;
			}
		}

		[ConfigurationProperty("httpPostBufferSize", DefaultValue = 655360)]
		public int HttpPostBufferSize
		{
			get
			{
				return (int)this[_propHttpPostBufferSize];
			}
			set
			{
				this[_propHttpPostBufferSize] = value;
			}
		}

		[ConfigurationProperty("filters", IsDefaultCollection = true)]
		public FilterElementCollection Filters
		{
			get
			{
				return (FilterElementCollection)this[_propFilters];
			}
		}

		[ConfigurationProperty("contentTypes", IsDefaultCollection = true)]
		public ContentTypeElementCollection ContentTypes
		{
			get
			{
				return (ContentTypeElementCollection)this[_propContentTypes];
			}
		}
	}
}
