/*
 * Maps one role entry of the security configuration to a configuration element with two required
 * string attributes, name and value. Both properties are read-only and cast the raw attribute
 * value held by the base ConfigurationElement.
 */
using System;
using System.Configuration;

namespace Mediachase.Commerce.Security.Configuration
{
	/// <summary>
	/// Represents the role definition configuration element.
    /// </summary>
    [Obsolete("Roles defined in config files are no longer used, for access control Permissions-to-functions from Episerver CMS is used instead. Will remain at least until Aug 2020")]
    public class RoleDefinitionElement : ConfigurationElement
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public RoleDefinitionElement()
		{
		}

		/// <summary>
		/// Name
		/// </summary>
		[ConfigurationProperty("name", IsRequired = true)]
		public string Name
		{
			get { return (string)this["name"]; }
		}

		[ConfigurationProperty("value", IsRequired = true)]
		public string Value
		{
			get { return (string)this["value"]; }
		}
	}
}
