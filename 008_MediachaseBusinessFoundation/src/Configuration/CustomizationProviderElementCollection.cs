using System;
using System.Configuration;
using System.Collections;
using System.Collections.Generic;

namespace Mediachase.BusinessFoundation.Configuration
{
	/// <summary>
	/// Collection of customization provider entries keyed by name. Adding a second entry with a
	/// name already present is handled by the base collection's duplicate rules.
	/// </summary>
	[ConfigurationCollection(typeof(CustomizationProviderElement))]
	public class CustomizationProviderElementCollection : ConfigurationElementCollection, IEnumerable<CustomizationProviderElement>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CustomizationProviderElementCollection"/> class.
		/// </summary>
		public CustomizationProviderElementCollection()
			: base()
		{
		}

		/// <summary>
		/// When overridden in a derived class, creates a new <see cref="T:System.Configuration.ConfigurationElement"/>.
		/// </summary>
		/// <returns>
		/// A new <see cref="T:System.Configuration.ConfigurationElement"/>.
		/// </returns>
		protected override ConfigurationElement CreateNewElement()
		{
			// Called by the configuration system for each child element it parses from the file.
			return new CustomizationProviderElement();
		}

		/// <summary>
		/// Gets the element key for a specified configuration element when overridden in a derived class.
		/// </summary>
		/// <param name="element">The <see cref="T:System.Configuration.ConfigurationElement"/> to return the key for.</param>
		/// <returns>
		/// An <see cref="T:System.Object"/> that acts as the key for the specified <see cref="T:System.Configuration.ConfigurationElement"/>.
		/// </returns>
		protected override Object GetElementKey(ConfigurationElement element)
		{
			// The name is the key, so entries must have distinct names. A non-matching element
			// type would fail here with a null reference.
			return (element as CustomizationProviderElement).Name;
		}

		/// <summary>
		/// Returns an enumerator that iterates through a collection.
		/// </summary>
		/// <returns>
		/// An <see cref="T:System.Collections.IEnumerator"/> object that can be used to iterate through the collection.
		/// </returns>
		public new IEnumerator<CustomizationProviderElement> GetEnumerator()
		{
			// Walks entries by index, giving typed access in foreach without casting from the
			// non-generic enumerator.
			for (int i = 0; i < this.Count; i++)
				yield return BaseGet(i) as CustomizationProviderElement;
		}
	}
}
