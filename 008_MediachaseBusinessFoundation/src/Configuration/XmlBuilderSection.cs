using System;
using System.Configuration;
using System.Collections.Generic;
using Mediachase.BusinessFoundation.Configuration;

namespace Mediachase.BusinessFoundation.Configuration
{
	/// <summary>
	/// This class is no longer used
	/// </summary>
	[Obsolete("This class is no longer used. Will remain at least until January 2019")]
	public class XmlBuilderSection : ConfigurationSection
	{
		/// <summary>
		/// Element name of the default collection that holds the customization provider entries.
		/// </summary>
		const string _customizationProvidersName = "customizationProviders";

		/// <summary>
		/// Gets the customization providers.
		/// </summary>
		/// <returns></returns>
		public string[] GetCustomizationProviders()
		{
			// Copies only the names, in configuration order. The result is an empty array when no
			// providers are configured.
			List<string> list = new List<string>();
			foreach (CustomizationProviderElement element in this.CustomizationProviderElements)
			{
				list.Add(element.Name);
			}
			return list.ToArray();
		}

		/// <summary>
		/// Gets the customization provider elements.
		/// </summary>
		/// <value>The customization provider elements.</value>
		[ConfigurationProperty(_customizationProvidersName, IsDefaultCollection = true)]
		public CustomizationProviderElementCollection CustomizationProviderElements
		{
			get
			{
				// The configuration system creates the collection, so it is present even when the
				// section lists no entries.
				return this[_customizationProvidersName] as CustomizationProviderElementCollection;
			}
		}
	}
}
