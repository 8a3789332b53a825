/*
 * Defines a fixed set of permission types, all in the "EPiCommerce" group, as static fields, and
 * exposes each one again through an instance property so code that resolves this class from the
 * service container can read them without static access. The attributes mark the class for
 * permission-type discovery and register it with a transient lifetime, so each resolve builds a
 * new instance, yet every instance returns the same static objects.
 */
using EPiServer;
using EPiServer.DataAnnotations;
using EPiServer.Security;
using EPiServer.ServiceLocation;

namespace Mediachase.Commerce.Core
{
	[PermissionTypes]
	[ServiceConfiguration(Lifecycle = ServiceInstanceScope.Transient)]
	public class CorePermissions
	{
		/// <summary>
		/// The second argument is a colon-separated name; the syslog and applog view/delete pairs
		/// sit under "core:admin", the rest under "core:mng".
		/// </summary>
		public static readonly PermissionType CoreSearch = new PermissionType("EPiCommerce", "core:mng:search");
		public static readonly PermissionType CoreLicensing = new PermissionType("EPiCommerce", "core:mng:licensing");
		public static readonly PermissionType CoreBusinessFoundation = new PermissionType("EPiCommerce", "core:mng:businessfoundation");
		public static readonly PermissionType CoreSettings = new PermissionType("EPiCommerce", "core:mng:settings");
		public static readonly PermissionType CoreSyslogView = new PermissionType("EPiCommerce", "core:admin:syslog:mng:view");
		public static readonly PermissionType CoreSyslogDelete = new PermissionType("EPiCommerce", "core:admin:syslog:mng:delete");
		public static readonly PermissionType CoreApplogView = new PermissionType("EPiCommerce", "core:admin:applog:mng:view");
		public static readonly PermissionType CoreApplogDelete = new PermissionType("EPiCommerce", "core:admin:applog:mng:delete");
		public static readonly PermissionType CoreLogin = new PermissionType("EPiCommerce", "core:mng:login");
		public static readonly PermissionType CoreLeftMenu = new PermissionType("EPiCommerce", "core:mng:leftmenu");

		/// <summary>
		/// Each property returns the static field itself, so a permission read through an instance
		/// and one read statically are the same object.
		/// </summary>
		public PermissionType Search => CoreSearch;
		public PermissionType Licensing => CoreLicensing;
		public PermissionType BusinessFoundation => CoreBusinessFoundation;
		public PermissionType Settings => CoreSettings;
		public PermissionType SyslogView => CoreSyslogView;
		public PermissionType SyslogDelete => CoreSyslogDelete;
		public PermissionType ApplogView => CoreApplogView;
		public PermissionType ApplogDelete => CoreApplogDelete;
		public PermissionType Login => CoreLogin;
		public PermissionType LeftMenu => CoreLeftMenu;
	}
}
