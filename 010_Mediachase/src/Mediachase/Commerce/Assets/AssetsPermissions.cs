/*
 * Declares the asset-management permissions (view, create, edit, delete and tab view) as static
 * PermissionType fields in the "EPiCommerce" group. Each one is exposed a second time through an
 * instance property that returns that same static field. The class is marked with PermissionTypes
 * and registered as a singleton service, so callers can read the static fields directly or use the
 * injected instance.
 */
using EPiServer.DataAnnotations;
using EPiServer.Security;
using EPiServer.ServiceLocation;

namespace Mediachase.Commerce.Assets
{
    /// <summary>
    /// Defines asset app permissions
    /// </summary>
    [PermissionTypes]
    [ServiceConfiguration(Lifecycle = ServiceInstanceScope.Singleton)]
    public class AssetsPermissions
    {
        /// <summary>
        /// View permission
        /// </summary>
        public static readonly PermissionType AssetsView = new PermissionType("EPiCommerce", "asset:mng:view");

        /// <summary>
        /// Create permission
        /// </summary>
        public static readonly PermissionType AssetsCreate = new PermissionType("EPiCommerce", "asset:mng:create");

        /// <summary>
        /// Edit permission
        /// </summary>
        public static readonly PermissionType AssetsEdit = new PermissionType("EPiCommerce", "asset:mng:edit");

        /// <summary>
        /// Delete permission
        /// </summary>
        public static readonly PermissionType AssetsDelete = new PermissionType("EPiCommerce", "asset:mng:delete");

        /// <summary>
        /// Asset tab view permission
        /// </summary>
        public static readonly PermissionType AssetsTabView = new PermissionType("EPiCommerce", "asset:tabviewpermission");

        /// <inheritdoc/>
        public PermissionType View
        {
            // Returns the static field itself rather than building a new PermissionType, so the
            // static and instance routes give the same object.
            get { return AssetsView; }
        }

        /// <inheritdoc/>
        public PermissionType Create
        {
            get { return AssetsCreate; }
        }

        /// <inheritdoc/>
        public PermissionType Edit
        {
            get { return AssetsEdit; }
        }

        /// <inheritdoc/>
        public PermissionType Delete
        {
            get { return AssetsDelete; }
        }

        /// <inheritdoc/>
        public PermissionType TabView
        {
            // Tab view is separate from the other four; it uses its own "asset:tabviewpermission"
            // name instead of the "asset:mng:" prefix.
            get { return AssetsTabView; }
        }
    }
}
