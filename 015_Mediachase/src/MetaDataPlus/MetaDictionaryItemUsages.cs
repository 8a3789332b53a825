using System;
using Mediachase.MetaDataPlus.Configurator;
using EPiServer.ServiceLocation;

namespace Mediachase.MetaDataPlus
{
    /// <summary>
    /// Provides methods for validating MetaDictionaryItem usage
    /// </summary>
    [ServiceConfiguration(ServiceType = typeof(MetaDictionaryItemUsages), Lifecycle = ServiceInstanceScope.Singleton)]
    public class MetaDictionaryItemUsages
    {
        private readonly MetaDataContext _context;

        /// <summary>
        /// Initializes a new instance of the <see cref="MetaDictionaryItemUsages"/> class
        /// </summary>
        public MetaDictionaryItemUsages()
        {
            // The context is captured once, when this singleton is constructed, and every later
            // check uses that same instance.
            _context = MetaDataContext.Instance;
        }

        /// <summary>
        /// Determines whether a <see cref="MetaDictionaryItem"/> is in use
        /// </summary>
        /// <param name="metaFieldId"></param>
        /// <param name="itemId"></param>
        /// <returns>Returns <c>true</c> if the item is in use; otherwise, <c>false</c>.</returns>
        public virtual bool IsDictionaryItemInUse(int metaFieldId, int itemId)
        {
            var field = MetaField.Load(_context, metaFieldId);
            // Validate throws before any database query when the field is not a dictionary or the
            // item does not belong to it.
            var item = Validate(field, itemId).GetItem(itemId);
            // Multi-value dictionary and enum fields keep their selections differently from
            // single-value ones, so each kind needs its own usage query.
            if (IsMultiValueDictionary(field.DataType))
            {
                return MetaDataPlusDatabase.IsMultiDictionaryItemInUse(_context, item);
            }
            return MetaDataPlusDatabase.IsSingleDictionaryItemInUse(_context, item);
        }

        private static bool IsMultiValueDictionary(MetaDataType dataType)
        {
            return dataType == MetaDataType.DictionaryMultiValue || dataType == MetaDataType.EnumMultiValue;
        }

        private MetaDictionary Validate(MetaField metaField, int itemId)
        {
            // Callers get an ArgumentException rather than a false result when the field is not a
            // dictionary type.
            if (!metaField.IsDictionary())
            {
                throw new ArgumentException(string.Format("MetaField {0} must be dictionary type", metaField.Name), nameof(metaField));
            }

            var metaDictionary = MetaDictionary.Load(_context, metaField);
            // An item id taken from a different field's dictionary is rejected, even when that id
            // exists elsewhere.
            if (!metaDictionary.Contains(itemId))
            {
                throw new ArgumentException(
                    string.Format("The MetaDictionaryItem with Id: {0} must be contained in the metafield value", itemId), nameof(itemId));
            }

            return metaDictionary;
        }
    }
}
