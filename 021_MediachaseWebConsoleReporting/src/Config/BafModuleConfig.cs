using System;

namespace Mediachase.Web.Console.Config
{
	/// <summary>
	/// Names the permissions that guard the Business Foundation classes' views and commands in the
	/// console, in the "module:object:mng:action" form of the console's other permissions.
	/// </summary>
	public static class BafModuleConfig
	{
		/// <summary>
		/// The permission module of the Business Foundation classes.
		/// </summary>
		public const string PermissionModule = "businessfoundation";

		/// <summary>
		/// Gets the name of the permission to delete entities of the class.
		/// </summary>
		public static string GetDeletePermissionName(string className)
		{
			return GetPermissionName(className, "delete");
		}

		/// <summary>
		/// Gets the name of the permission to see the class's view.
		/// </summary>
		public static string GetBafViewPermissionName(string className, string viewName)
		{
			if (String.IsNullOrEmpty(viewName))
				throw new ArgumentNullException("viewName");
			return GetPermissionName(className + ":" + viewName, "view");
		}

		private static string GetPermissionName(string objectName, string action)
		{
			if (String.IsNullOrEmpty(objectName))
				throw new ArgumentNullException("className");
			return String.Format("{0}:{1}:mng:{2}", PermissionModule, objectName.ToLowerInvariant(), action);
		}
	}
}
