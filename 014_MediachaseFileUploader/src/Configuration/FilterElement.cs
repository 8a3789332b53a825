/*
 * Describes one allow or deny rule for a request path in the uploader configuration. Both type and
 * requestPath are required and marked as keys, and the Key property joins them into one string
 * that FilterElementCollection uses to identify the element.
 */
using System;
using System.Configuration;

namespace Mediachase.FileUploader.Configuration
{
	/// <summary>
	/// Summary description for FilterElement.
	/// </summary>
	public class FilterElement : ConfigurationElement
	{
		private static readonly ConfigurationProperty _propType;
		private static readonly ConfigurationProperty _propRequestPath;
		private static ConfigurationPropertyCollection _properties;

		static FilterElement()
		{
			_propType = new ConfigurationProperty("type", typeof(FilterType), FilterType.Allow, ConfigurationPropertyOptions.IsRequired | ConfigurationPropertyOptions.IsKey);
			_propRequestPath = new ConfigurationProperty("requestPath", typeof(string), "", ConfigurationPropertyOptions.IsRequired | ConfigurationPropertyOptions.IsKey);

			_properties = new ConfigurationPropertyCollection();
			_properties.Add(_propType);
			_properties.Add(_propRequestPath);
		}

		public FilterElement()
		{
		}

		/// <summary>
		/// Sets the values through the typed properties, so they land in the same property store
		/// that reading the configuration file fills.
		/// </summary>
		public FilterElement(FilterType Type, string RequestPath)
		{
			this.Type = Type;
			this.RequestPath = RequestPath;
		}

		protected override ConfigurationPropertyCollection Properties
		{
			get
			{
				return _properties;
			}
		}

		public string Key
		{
			get
			{
				// Joins the enum name and the path with a bar, e.g. Type Deny and RequestPath
				// "/upload" give "Deny|/upload"; the same path with Allow gives a different key,
				// so both rules can coexist.
				return String.Format("{0}|{1}", Type, RequestPath);
			}
		}

		[ConfigurationProperty("type", IsKey = true, DefaultValue = FilterType.Allow)]
		public FilterType Type
		{
			get
			{
				return (FilterType)this[_propType];
			}
			set
			{
				this[_propType] = value;
			}
		}

		[ConfigurationProperty("requestPath", IsKey = true, DefaultValue = "")]
		public string RequestPath
		{
			get
			{
				return (string)this[_propRequestPath];
			}
			set
			{
				this[_propRequestPath] = value;
			}
		}
	}
}
