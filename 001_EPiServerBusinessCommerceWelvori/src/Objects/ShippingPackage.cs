/*
 * Groups delivery requests into packages, one for each distinct pair of address and shipping
 * method. Each package lists the products and quantities bound for that pair.
 */
using System.Collections.Generic;
using System;
using System.Linq;

namespace EPiServer.Business.Commerce.Welvoria.Objects
{
    public class ShippingPackage
    {
        public Guid AddressId { get; set; }
        public Guid ShippingMethodId { get; set; }
        public IEnumerable<ShippingItem> ShippingItems { get; set; }

        /// <summary>
        /// Example: deliveries (A, M1, p1, 2), (A, M1, p2, 1) and (B, M1, p1, 3) give two packages,
        /// A/M1 holding p1×2 and p2×1 and B/M1 holding p1×3. Packages follow the order in which
        /// each pair first appears, and empty input gives an empty list. The instance's own
        /// properties are not used.
        /// </summary>
        public virtual ICollection<ShippingPackage> GetShippingPackages(ICollection<DeliveryInfo> deliveries)
        {
            var returnValue = new List<ShippingPackage>();

            var groupedPackageInformation = from d in deliveries
                                            group d by new { d.AddressId, d.ShippingMethodId } into g
                                            select new { g.Key.AddressId, g.Key.ShippingMethodId };

            foreach (var package in groupedPackageInformation)
            {
                var addressId = package.AddressId;
                var shippingMethodId = package.ShippingMethodId;
                var newPackage = new ShippingPackage { AddressId = addressId, ShippingMethodId = shippingMethodId };
                // This is a deferred query over deliveries. It runs again on each enumeration, so
                // later changes to that collection show up in the package.
                newPackage.ShippingItems = from d in deliveries
                                           where d.AddressId == addressId && d.ShippingMethodId == shippingMethodId
                                           select new ShippingItem { ProductId = d.ProductId, Quantity = d.Quantity };
                returnValue.Add(newPackage);
            }

            return returnValue;
        }
    }
}
