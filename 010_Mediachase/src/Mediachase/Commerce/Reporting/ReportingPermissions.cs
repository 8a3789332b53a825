using System.Diagnostics.CodeAnalysis;
using EPiServer.DataAnnotations;
using EPiServer.Security;
using EPiServer.ServiceLocation;

namespace Mediachase.Commerce.Reporting
{
    /// <summary>
    /// Class that defines permissions for Reporting Engine.
    /// </summary>
    [System.Obsolete("This class is no longer used. Will remain at least until August 2020.")]
    [PermissionTypes]
    [ServiceConfiguration(Lifecycle = ServiceInstanceScope.Transient)]
    public class ReportingPermissions
    {
        /// <summary>
        /// Application (EPiCommerce) permission for viewing Reporting
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "int")]
        public static readonly PermissionType ReportingView = new PermissionType("EPiCommerce", "reporting:mng:view");

        /// <summary>
        /// Application (EPiCommerce) permission for viewing specified Reporting Tab
        /// </summary>
        public static readonly PermissionType ReportingTabView = new PermissionType("EPiCommerce", "reporting:tabviewpermission");

        /// <summary>
        /// Permission for viewing Reporting
        /// </summary>
        public PermissionType View
        {
            // Returns the static ReportingView, so every transient instance hands out the same
            // PermissionType object.
            get { return ReportingView; }
        }

        /// <summary>
        /// Permission for viewing specified Reporting Tab
        /// </summary>
        public PermissionType TabView
        {
            // Returns the static ReportingTabView; as with View, the instance is shared across all
            // callers.
            get { return ReportingTabView; }
        }
    }
}
