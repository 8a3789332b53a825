using System;
using System.Collections.Generic;
using System.Linq;
using EPiServer.DataAbstraction;
using EPiServer.Security;
using EPiServer.ServiceLocation;

namespace Mediachase.Commerce.Security
{
	/// <summary>
	/// Permission checks of the current principal by permission name (such as "order:mng:view"),
	/// as the back office's views and commands name them.
	/// </summary>
	public static class PrincipalInfoExtensions
	{
		/// <summary>
		/// Tells whether the principal holds every named permission. A name that no registered
		/// permission type has is not held.
		/// </summary>
		public static bool IsPermitted(this PrincipalInfo principalInfo, IEnumerable<string> permissionNames)
		{
			IEnumerable<PermissionType> types = ServiceLocator.Current.GetInstance<PermissionTypeRepository>().List();
			PermissionService service = ServiceLocator.Current.GetInstance<PermissionService>();
			foreach (string name in permissionNames)
			{
				PermissionType type = types.FirstOrDefault(p => p.Name == name);
				if (type == null || !service.IsPermitted(principalInfo.Principal, type))
					return false;
			}
			return true;
		}

		/// <summary>
		/// Throws <see cref="AccessDeniedException"/> unless the principal holds the named permission.
		/// </summary>
		public static void ValidatePermission(this PrincipalInfo principalInfo, string permissionName)
		{
			if (!principalInfo.IsPermitted(new[] { permissionName }))
				throw new AccessDeniedException(string.Format("The permission '{0}' is required.", permissionName));
		}

		/// <summary>
		/// Tells whether the principal holds the commerce permission that the selector picks
		/// (such as <c>x => x.Markets.View</c>).
		/// </summary>
		public static bool IsPermitted(this PrincipalInfo principalInfo, Func<Permissions, PermissionType> permission)
		{
			return ServiceLocator.Current.GetInstance<PermissionService>().IsPermitted(principalInfo.Principal, permission(ServiceLocator.Current.GetInstance<Permissions>()));
		}

		/// <summary>
		/// Tells whether the principal holds at least one of the commerce permissions that the selector picks.
		/// </summary>
		public static bool IsAnyPermitted(this PrincipalInfo principalInfo, Func<Permissions, IEnumerable<PermissionType>> permissions)
		{
			PermissionService service = ServiceLocator.Current.GetInstance<PermissionService>();
			return permissions(ServiceLocator.Current.GetInstance<Permissions>()).Any(p => service.IsPermitted(principalInfo.Principal, p));
		}

		/// <summary>
		/// Throws <see cref="AccessDeniedException"/> unless the principal holds the commerce permission that
		/// the selector picks.
		/// </summary>
		public static void ValidatePermission(this PrincipalInfo principalInfo, Func<Permissions, PermissionType> permission)
		{
			PermissionType type = permission(ServiceLocator.Current.GetInstance<Permissions>());
			if (!ServiceLocator.Current.GetInstance<PermissionService>().IsPermitted(principalInfo.Principal, type))
				throw new AccessDeniedException(string.Format("The permission '{0}' is required.", type.Name));
		}
	}
}
