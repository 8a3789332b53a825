using System;
using System.Configuration;
using System.Collections;
using System.Collections.Generic;

namespace Mediachase.BusinessFoundation.Configuration
{
	/// <summary>
	/// Collection of group entries keyed by name, plus an optional default attribute naming one of
	/// the groups.
	/// </summary>
	[ConfigurationCollection(typeof(GroupElement))]
	public class GroupElementCollection : ConfigurationElementCollection, IEnumerable<GroupElement>
	{
		/// <summary>
		/// Attribute name on the collection element itself, not on any child group entry.
		/// </summary>
		private const string _defaultName = "default";

		/// <summary>
		/// Initializes a new instance of the <see cref="GroupElementCollection"/> class.
		/// </summary>
		public GroupElementCollection()
			: base()
		{
		}

		/// <summary>
		/// Gets or sets the default group.
		/// </summary>
		/// <value>The default group.</value>
		[ConfigurationProperty(_defaultName)]
		public string DefaultGroup
		{
			get
			{
				// Null when the attribute is absent, since no default value is declared. Nothing
				// here checks that the name matches an existing group.
				return (String)base[_defaultName];
			}
			set
			{
				base[_defaultName] = value;
			}
		}

		/// <summary>
		/// When overridden in a derived class, creates a new <see cref="T:System.Configuration.ConfigurationElement"/>.
		/// </summary>
		/// <returns>
		/// A new <see cref="T:System.Configuration.ConfigurationElement"/>.
		/// </returns>
		protected override ConfigurationElement CreateNewElement()
		{
			// Called by the configuration system for each group child element it parses.
			return new GroupElement();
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
			// Groups are keyed by name, so two groups sharing a name clash in the base collection.
			return (element as GroupElement).Name;
		}

		/// <summary>
		/// Returns an enumerator that iterates through a collection.
		/// </summary>
		/// <returns>
		/// An <see cref="T:System.Collections.IEnumerator"/> object that can be used to iterate through the collection.
		/// </returns>
		public new IEnumerator<GroupElement> GetEnumerator()
		{
			// Index-based walk that yields typed group elements for foreach.
			for (int i = 0; i < this.Count; i++)
				yield return BaseGet(i) as GroupElement;
		}
	}
}
