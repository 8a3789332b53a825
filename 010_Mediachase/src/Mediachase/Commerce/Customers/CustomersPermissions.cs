using EPiServer.Security;
using EPiServer.ServiceLocation;

namespace Mediachase.Commerce.Customers
{
    /// <summary>
    /// Permissions for managing customers, reached through <see cref="Permissions.Customers"/>.
    /// </summary>
    [PermissionTypes]
    [ServiceConfiguration(Lifecycle = ServiceInstanceScope.Transient)]
    public class CustomersPermissions
    {
        /// <summary>
        /// Contact edit permission
        /// </summary>
        public static readonly PermissionType CustomersContactsEdit = new PermissionType("EPiCommerce", "customers:contacts:mng:edit");

        /// <summary>
        /// Organization edit permission
        /// </summary>
        public static readonly PermissionType CustomersOrganizationsEdit = new PermissionType("EPiCommerce", "customers:organizations:mng:edit");

        /// <summary>
        /// Contact edit permission
        /// </summary>
        public PermissionType ContactsEdit
        {
            get { return CustomersContactsEdit; }
        }

        /// <summary>
        /// Organization edit permission
        /// </summary>
        public PermissionType OrganizationsEdit
        {
            get { return CustomersOrganizationsEdit; }
        }
    }
}
