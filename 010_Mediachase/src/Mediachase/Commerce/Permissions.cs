/*
 * Groups the commerce permission sets behind one service. Each property asks the service locator
 * for its permission type on every read, so nothing is cached here, and whether repeated reads
 * return the same instance depends on how that type is registered.
 */
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Core;
using Mediachase.Commerce.Customers;
using Mediachase.Commerce.Markets;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Reporting;
using EPiServer.ServiceLocation;
using System;

namespace Mediachase.Commerce
{
#pragma warning disable CA1052 //Static holder types should be Static or NotInheritable
    /// <summary>
    /// Registered with the container so this class can itself be resolved as a service.
    /// </summary>
    [ServiceConfiguration]
    public class Permissions
    {
        /// <summary>
        /// A constant, so its value is compiled into calling code.
        /// </summary>
        public const string GroupName = "EPiCommerce";

        public CatalogPermissions Catalog => ServiceLocator.Current.GetInstance<CatalogPermissions>();

        public CustomersPermissions Customers => ServiceLocator.Current.GetInstance<CustomersPermissions>(); 

        public MarketsPermissions Markets => ServiceLocator.Current.GetInstance<MarketsPermissions>();

        public OrdersPermissions Order => ServiceLocator.Current.GetInstance<OrdersPermissions>();

        [Obsolete("This member is no longer used. Will be removed in the next major version.", false)]
        public ReportingPermissions Reporting => ServiceLocator.Current.GetInstance<ReportingPermissions>();

        public CorePermissions Core => ServiceLocator.Current.GetInstance<CorePermissions>();
    }
#pragma warning restore CA1052 //Static holder types should be Static or NotInheritable
}
