using System;
using System.Linq;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.MetaDataPlus;
using Mediachase.MetaDataPlus.Configurator;

namespace Mediachase.Commerce.Extensions
{
    /// <summary>    
    /// Extension methods related to <see cref="CatalogEntryDto.CatalogEntryRow"/>
    /// </summary>
    public static class CatalogEntryRowExtensions
    {
        /// <summary>
        /// The meta data context
        /// </summary>
        private static Injected<MetaDataContext> _metaDataContext;

        /// <summary>
        /// Determines whether entry is published or not.
        /// </summary>        
        public static bool IsEntryAvailable(this CatalogEntryDto.CatalogEntryRow catalogEntryRow)
        {
            DateTime utcNow = DateTime.UtcNow;

            // Both publish bounds are inclusive and are compared in UTC, so the row dates are
            // assumed to be stored in UTC.
            return catalogEntryRow != null && catalogEntryRow.IsActive && catalogEntryRow.StartDate <= utcNow && utcNow <= catalogEntryRow.EndDate;
        }

        /// <summary>
        /// Determines whether the entry is available.
        /// </summary>        
        public static bool IsEntryAvailable(this CatalogEntryDto.CatalogEntryRow catalogEntryRow, string language)
        {
            if (catalogEntryRow == null)
            {
                return false;
            }

            MetaDataContext localMetaContext = GetMetaDataContextByLanguage(language);
            // If no context can be made for the language, the check falls back to the row's own
            // active flag and dates.
            if (localMetaContext == null) // default to old behavior
            {
                return IsEntryAvailable(catalogEntryRow);
            }

            DateTime utcNow = DateTime.UtcNow;
            bool isPublished = GetIsPublished(catalogEntryRow , localMetaContext);
            // Start and end dates are read separately, and each call loads the meta object again.
            return isPublished && catalogEntryRow.StartDate(localMetaContext) <= utcNow && utcNow <= catalogEntryRow.EndDate(localMetaContext);
        }

        /// <summary>
        /// Get start date for an entry in a particular language.
        /// </summary>        
        public static DateTime EntryStartDate(this CatalogEntryDto.CatalogEntryRow catalogEntryRow, string language)
        {
            MetaDataContext localMetaContext = GetMetaDataContextByLanguage(language);
            if (localMetaContext == null)
            {
                return catalogEntryRow.StartDate;
            }

            return catalogEntryRow.StartDate(localMetaContext);
        }

        /// <summary>
        /// Get start date for an entry from language specific meta object associated with catalog entry row.
        /// </summary>        
        private static DateTime StartDate(this CatalogEntryDto.CatalogEntryRow catalogEntryRow , MetaDataContext context)
        {
            if (catalogEntryRow == null)
            {
                return DateTime.MinValue;
            }

            MetaObject metaObject = MetaObject.Load(context, catalogEntryRow.CatalogEntryId, catalogEntryRow.MetaClassId);
            // If no language-specific meta object exists, an empty object is built from the meta
            // class, so the date falls back to the row value.
            if (metaObject == null)
            {
                MetaClass metaClass = MetaDataPlus.Configurator.MetaClass.Load(context, catalogEntryRow.MetaClassId);
                metaObject = new MetaObject(metaClass, catalogEntryRow.CatalogEntryId);
            }

            // A null Epi_StartPublish means the row's own StartDate is used.
            return (DateTime?)metaObject["Epi_StartPublish"] ?? catalogEntryRow.StartDate;
        }

        /// <summary>
        /// Get end date for an entry in a particular language.
        /// </summary>        
        public static DateTime EntryEndDate(this CatalogEntryDto.CatalogEntryRow catalogEntryRow, string language)
        {
            MetaDataContext localMetaContext = GetMetaDataContextByLanguage(language);
            if (localMetaContext == null)
            {
                return catalogEntryRow.EndDate;
            }

            return catalogEntryRow.EndDate(localMetaContext);
        }

        /// <summary>
        /// Get end date for an entry from language specific meta object associated with catalog entry row.
        /// </summary>        
        private static DateTime EndDate(this CatalogEntryDto.CatalogEntryRow catalogEntryRow, MetaDataContext context)
        {            
            if (catalogEntryRow == null)
            {
                return DateTime.MinValue;
            }

            MetaObject metaObject = MetaObject.Load(context, catalogEntryRow.CatalogEntryId, catalogEntryRow.MetaClassId);
            if (metaObject == null)
            {
                MetaClass metaClass = MetaDataPlus.Configurator.MetaClass.Load(context, catalogEntryRow.MetaClassId);
                metaObject = new MetaObject(metaClass, catalogEntryRow.CatalogEntryId);
            }


            // A null Epi_StopPublish means the row's own EndDate is used.
            return (DateTime?)metaObject["Epi_StopPublish"] ?? catalogEntryRow.EndDate;
        }

        /// <summary>
        /// Determines whether entry is published or not in a particular language.
        /// </summary>        
        public static bool IsEntryPublished(this CatalogEntryDto.CatalogEntryRow row, string language)
        {
            MetaDataContext localMetaContext = GetMetaDataContextByLanguage(language);
            if (localMetaContext == null)
            {
                return row.IsActive;
            }
            bool isPublished = GetIsPublished(row, localMetaContext);
            return (isPublished && row.IsActive);
        }

		/// <summary>
		/// Determines whether entry is published or not in a particular language using provided meta object.
		/// </summary>
		public static bool IsEntryPublished(this CatalogEntryDto.CatalogEntryRow row, MetaObject metaObject)
		{
			return (GetIsPublished(row, metaObject) && row.IsActive);
		}

        public static bool EvaluateItemAssetChange(this CatalogEntryDto.CatalogEntryRow row)
        {
            // Only assets in the row's own DataSet are checked, and the cast requires that DataSet
            // to be a CatalogEntryDto.
            return ((CatalogEntryDto)row.Table.DataSet).CatalogItemAsset.Any(x => x.HasChangesRelatedToEntry(row));
        }

        /// <summary>
        /// Determines whether entry is published or not in a particular language.
        /// </summary>        
        private static bool GetIsPublished(CatalogEntryDto.CatalogEntryRow row, MetaDataContext context)
        {
            MetaObject metaObject = MetaObject.Load(context, row.CatalogEntryId, row.MetaClassId);
            return GetIsPublished(row, metaObject);
        }

        private static bool GetIsPublished(CatalogEntryDto.CatalogEntryRow row, MetaObject metaObj)
        {
            if (metaObj == null)
            {
                return row.IsActive;
            }

            // An inactive row is never published. An active row needs Epi_IsPublished to be true,
            // and a missing value counts as false.
            return row.IsActive ? ((bool)(metaObj["Epi_IsPublished"] ?? false)) : false;
        }

        /// <summary>
        /// Gets the meta data context.
        /// </summary>
        private static MetaDataContext GetMetaDataContextByLanguage(string language)
        {
            try
            {
                // Any failure while cloning for the language, including a bad language name,
                // results in null rather than an exception.
                return _metaDataContext.Service.Clone(language);
            }
            catch
            {
                return null;
            }
        }
    }
}
