/*
 * Resolves four fixed role keys to role names held in the customer configuration section,
 * rereading the configuration on each property access.
 */
using System;
using Mediachase.Commerce.Customers.Configuration;

namespace Mediachase.Commerce.Customers.Security
{
	[Obsolete("Roles defined in config files are no longer used, for access control Permissions-to-functions from Episerver CMS is used instead. Will remain at least until January 2019")]
	public static class CustomerRoles
	{
		private static string GetRoleNameFromConfigByName(string roleName)
		{
			var sectionInstance = CustomerConfiguration.Instance;
			// A missing configuration instance fails here with NullReferenceException rather than
			// inside the GetRole call.
			if (sectionInstance == null)
			{
				throw new NullReferenceException("sectionInstance");
			}

			return sectionInstance.GetRole(roleName).Value;
		}

        /// <summary>
        /// Key strings are literals, so renaming a property leaves its configuration key unchanged.
        /// </summary>
        public static string AdminRole
		{
			get { return GetRoleNameFromConfigByName("AdminRole"); }
		}

        public static string ManagerRole
		{
			get { return GetRoleNameFromConfigByName("ManagerRole"); }
		}

        public static string SchemaManagerRole
		{
			get { return GetRoleNameFromConfigByName("SchemaManagerRole"); }
		}

        public static string ViewerRole
		{
			get { return GetRoleNameFromConfigByName("ViewerRole"); }
		}
	}
}
