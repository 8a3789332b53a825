/*
 * Resolves four fixed role keys to role names from the security configuration section, reading the
 * section instance directly on every property get, with no cached value between calls.
 */
using System;
using Mediachase.Commerce.Security.Configuration;

namespace Mediachase.Commerce.Security.Configuration
{
	[Obsolete("This class is no longer used, for SSO support, see information about ASP.NET Identity. Will remain at least until January 2019")]
	internal class SecurityStandartRoles
	{
        /// <summary>
        /// Each getter repeats the same GetRole-then-Value lookup, differing only in its literal
        /// key.
        /// </summary>
        public static string AdminRole
        {
        	get
        	{
        		return SecurityConfigurationSection.Instance.GetRole("AdminRole").Value;
        	}
        }

        public static string ManagerRole
		{
			get
			{
				return SecurityConfigurationSection.Instance.GetRole("ManagerRole").Value;
			}
		}

        public static string SchemaManagerRole
		{
			get
			{
				return SecurityConfigurationSection.Instance.GetRole("SchemaManagerRole").Value;
			}
		}

        public static string ViewerRole 
		{
			get
			{
				return SecurityConfigurationSection.Instance.GetRole("ViewerRole").Value;
			}
		}
	}
}
