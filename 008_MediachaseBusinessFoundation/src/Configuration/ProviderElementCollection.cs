using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;

namespace Mediachase.BusinessFoundation.Configuration
{
	/// <summary>
	/// Collection of provider entries keyed by name, so each provider name may appear only once.
	/// </summary>
	[ConfigurationCollection(typeof(ProviderElement))]
	public class ProviderElementCollection : ConfigurationElementCollection, IEnumerable<ProviderElement>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ProviderElementCollection"/> class.
		/// </summary>
		public ProviderElementCollection()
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
			// Called by the configuration system for each provider child element it parses.
			return new ProviderElement();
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
			// The name is the key. Duplicate names are resolved by the base collection's rules.
			return (element as ProviderElement).Name;
		}

		/// <summary>
		/// Returns an enumerator that iterates through a collection.
		/// </summary>
		/// <returns>
		/// An <see cref="T:System.Collections.IEnumerator"/> object that can be used to iterate through the collection.
		/// </returns>
		public new IEnumerator<ProviderElement> GetEnumerator()
		{
			// Index-based walk that yields typed provider elements for foreach.
			for (int i = 0; i < this.Count; i++)
				yield return BaseGet(i) as ProviderElement;
		}
	}
}
