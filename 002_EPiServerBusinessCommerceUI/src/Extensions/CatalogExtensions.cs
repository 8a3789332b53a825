using System;
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Commerce.Catalog.Objects;

namespace EPiServer.Business.Commerce.Extensions
{
    /// <summary>
    /// Whether catalog items can be shown and sold now.
    /// </summary>
    public static class CatalogExtensions
    {
        /// <summary>
        /// An entry is available when it exists, is active and now lies between its start and end dates.
        /// </summary>
        public static bool IsAvailable(this Entry entry)
        {
            return entry != null && IsAvailable(entry.IsActive, entry.StartDate, entry.EndDate);
        }

        /// <summary>
        /// A catalog is available when it exists, is active and now lies between its start and end dates.
        /// </summary>
        public static bool IsAvailable(this CatalogDto.CatalogRow catalog)
        {
            return catalog != null && IsAvailable(catalog.IsActive, catalog.StartDate, catalog.EndDate);
        }

        private static bool IsAvailable(bool isActive, DateTime startDate, DateTime endDate)
        {
            var now = DateTime.UtcNow;
            return isActive && startDate.ToUniversalTime() <= now && endDate.ToUniversalTime() >= now;
        }
    }
}
