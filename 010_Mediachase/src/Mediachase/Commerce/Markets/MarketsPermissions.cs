using EPiServer;
using EPiServer.DataAnnotations;
using EPiServer.Security;
using EPiServer.ServiceLocation;

namespace Mediachase.Commerce.Markets
{
    /// <summary>
    /// Permissions for managing markets
    /// </summary>
    [PermissionTypes]
    [ServiceConfiguration(Lifecycle = ServiceInstanceScope.Transient)]
    public class MarketsPermissions
    {
        /// <summary>
        /// View markets permission.
        /// </summary>
        public static readonly PermissionType MarketsView = new PermissionType("EPiCommerce", @"markets:market:mng:view");
        
        /// <summary>
        /// Create markets permission.
        /// </summary>
        public static readonly PermissionType MarketsCreate = new PermissionType("EPiCommerce", @"markets:market:mng:create");
        
        /// <summary>
        /// Edit markets permission.
        /// </summary>
        public static readonly PermissionType MarketsEdit = new PermissionType("EPiCommerce", @"markets:market:mng:edit");
        
        /// <summary>
        /// Delete markets permission.
        /// </summary>
        public static readonly PermissionType MarketsDelete = new PermissionType("EPiCommerce", @"markets:market:mng:delete");
        
        /// <summary>
        /// View markets permission tab permission.
        /// </summary>
        public static readonly PermissionType MarketsTabView = new PermissionType("EPiCommerce", @"markets:tabviewpermission");

        /// <summary>
        /// View markets permission
        /// </summary>
        public PermissionType View { get { return MarketsView; } }

        /// <summary>
        /// These instance properties return the shared static objects, so an injected
        /// MarketsPermissions and the static fields refer to the same permissions. Each permission
        /// is identified by its group and name strings; changing either makes it a different
        /// permission.
        /// </summary>
        public PermissionType Create { get { return MarketsCreate; } }
        
        public PermissionType Edit { get { return MarketsEdit; } }

        public PermissionType Delete { get { return MarketsDelete; } }

        /// <summary>
        /// Separate from the four market actions, which share the "mng" prefix.
        /// </summary>
        public PermissionType TabView { get { return MarketsTabView; } }
    }
}
