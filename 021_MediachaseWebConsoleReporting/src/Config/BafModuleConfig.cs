using System;
using Mediachase.Commerce.Core;

namespace Mediachase.Web.Console.Config
{
	/// <summary>
	/// Names the permissions that guard the Business Foundation classes' views and commands in the
	/// console. The classes are made and changed at run time, so no permission of their own is
	/// registered for each: all of them are guarded by the permission to manage Business
	/// Foundation (<see cref="CorePermissions.CoreBusinessFoundation"/>).
	/// </summary>
	public static class BafModuleConfig
	{
		/// <summary>
		/// Gets the name of the permission to delete entities of the class.
		/// </summary>
		public static string GetDeletePermissionName(string className)
		{
			return GetPermissionName(className);
		}

		/// <summary>
		/// Gets the name of the permission to see the class's view.
		/// </summary>
		public static string GetBafViewPermissionName(string className, string viewName)
		{
			if (String.IsNullOrEmpty(viewName))
				throw new ArgumentNullException("viewName");
			return GetPermissionName(className);
		}

		private static string GetPermissionName(string className)
		{
			if (String.IsNullOrEmpty(className))
				throw new ArgumentNullException("className");
			return CorePermissions.CoreBusinessFoundation.Name;
		}
	}
}
