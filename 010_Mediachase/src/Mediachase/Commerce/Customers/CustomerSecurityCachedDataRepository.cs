using System;
using System.Collections.Generic;
using System.Linq;
using Mediachase.Commerce.Customers.Internal;
using Mediachase.Commerce.Security;

namespace Mediachase.Commerce.Customers
{
	/// <summary>
	/// The customer security repository with its reads kept in the security cache. Every write goes to the
	/// database and then empties the cached reads, so a read never returns data older than the last write.
	/// </summary>
	internal class CustomerSecurityCachedDataRepository : CustomerSecurityDataRepository
	{
		/// <summary>
		/// All entries of this repository depend on this key, so removing it empties them.
		/// </summary>
		private static readonly string MasterCacheKey = SecurityCache.CreateCacheKey("customer-security");

		private readonly CustomerOptions _customerOptions;

		public CustomerSecurityCachedDataRepository(CustomerOptions customerOptions)
		{
			_customerOptions = customerOptions;
		}

		/// <summary>
		/// Removes every cached read of this repository.
		/// </summary>
		public void ResetCache()
		{
			SecurityCache.Remove(MasterCacheKey);
		}

		public override IEnumerable<SecurityRoleAssignment> ListUserSecurityRoleAssignments(Principal principal)
		{
			return ReadThrough(() => base.ListUserSecurityRoleAssignments(principal).ToList(), "assignments", principal.Identity);
		}

		public override IEnumerable<SecurityRole> ListAllRegisteredRoles()
		{
			return ReadThrough(() => base.ListAllRegisteredRoles().ToList(), "roles");
		}

		public override SecurityRole LoadRole(string roleName)
		{
			return ReadThrough(() => base.LoadRole(roleName), "role", roleName);
		}

		public override void InsertSecurityRoleAssignments(SecurityRoleAssignment roleAssignment)
		{
			base.InsertSecurityRoleAssignments(roleAssignment);
			ResetCache();
		}

		public override void RemoveSecurityRoleAssignments(SecurityRoleAssignment roleAssignment)
		{
			base.RemoveSecurityRoleAssignments(roleAssignment);
			ResetCache();
		}

		public override SecurityRole CreateRole(string roleName, IEnumerable<SecurityPermission> permissions)
		{
			var role = base.CreateRole(roleName, permissions);
			ResetCache();
			return role;
		}

		public override SecurityRole AddRolePermission(SecurityRole role, SecurityPermission permission)
		{
			var result = base.AddRolePermission(role, permission);
			ResetCache();
			return result;
		}

		public override SecurityRole RemoveRolePermission(SecurityRole role, SecurityPermission permission)
		{
			var result = base.RemoveRolePermission(role, permission);
			ResetCache();
			return result;
		}

		public override void DeleteRole(string roleName)
		{
			base.DeleteRole(roleName);
			ResetCache();
		}

		/// <summary>
		/// Reads through the security cache when customer caching is on; a <c>null</c> result is not kept.
		/// </summary>
		private T ReadThrough<T>(Func<T> load, params string[] keys) where T : class
		{
			if (!_customerOptions.IsCacheEnabled())
			{
				return load();
			}

			return SecurityCache.ReadThrough(SecurityCache.CreateCacheKey(new[] { "customer-security" }.Concat(keys).ToArray()),
				new[] { MasterCacheKey }, _customerOptions.Cache.ContactCacheExpiration, load);
		}
	}
}
