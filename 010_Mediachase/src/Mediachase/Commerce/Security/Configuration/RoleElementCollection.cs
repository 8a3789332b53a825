/*
 * A keyed configuration collection of role entries. The configuration system calls
 * CreateNewElement for each child it reads and GetElementKey to key that child by role name, while
 * the indexer gives positional access.
 */
using System;
using System.Configuration;

namespace Mediachase.Commerce.Security.Configuration
{
	/// <summary>
	/// Represents a Role configuration element collection.
    /// </summary>
    [Obsolete("Roles defined in config files are no longer used, for access control Permissions-to-functions from Episerver CMS is used instead. Will remain at least until Aug 2020")]
    public class RoleElementCollection : ConfigurationElementCollection
	{
		public RoleDefinitionElement this[int index]
		{
			get { return BaseGet(index) as RoleDefinitionElement; }
			set
			{
				// An occupied slot is emptied first, so the new element takes that position
				// instead of pushing the old one down.
				if (BaseGet(index) != null)
					BaseRemoveAt(index);
				BaseAdd(index, value);
			}
		}

		protected override ConfigurationElement CreateNewElement()
		{
			return new RoleDefinitionElement();
		}

		protected override object GetElementKey(ConfigurationElement element)
		{
			return ((RoleDefinitionElement)element).Name;
		}
	}
}
