using System;
using System.Linq;
using Mediachase.BusinessFoundation.Data.Business;
using Mediachase.BusinessFoundation.Data.Meta.Management;
using Mediachase.BusinessFoundation.Data;
using System.Reflection;

namespace Mediachase.BusinessFoundation.Common
{
    /// <summary>
    /// Helper class with entity object methods.
    /// </summary>
    public static class EntityObjectHelper
    {
        /// <summary>
        /// Gets a string representation of the enum value for the entity property.
        /// </summary>
        /// <param name="entity">Entity.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns></returns>
        public static string GetStringEntityEnumProperyValue(EntityObject entity, string propertyName)
        {
            // Both arguments are checked up front. A missing property or a non-enum type yields
            // null rather than an exception.
            if (entity == null)
                throw new ArgumentNullException("entity");

            if (propertyName == null)
                throw new ArgumentNullException("propertyName");

            string retVal = null;

            var entityProperty = entity.Properties[propertyName];
            // A missing property and a null value are treated alike, giving null.
            if (entityProperty != null && entityProperty.Value != null)
            {
                // Returns null when the meta class or field is missing. The following McDataType
                // access would then throw a null reference.
                var enumMetaType = GetEntityPropertyMetaFieldType(entity, propertyName);
                if (enumMetaType.McDataType == McDataType.Enum)
                {
                    // The stored value may be boxed as another numeric type, so it is converted to
                    // an int handle before the lookup.
                    retVal = MetaEnum.GetFriendlyName(enumMetaType, Convert.ToInt32(entityProperty.Value));
                }
            }
            return retVal;
        }

        /// <summary>
        /// Sets the enum value of the entity property from the name of an enum item.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="value">The value.</param>
        public static void SetStringEntityEnumProperty(EntityObject entity, string propertyName, string value)
        {
            if (entity == null)
                throw new ArgumentNullException("entity");

            if (propertyName == null)
                throw new ArgumentNullException("propertyName");

            // Unknown property names are ignored silently.
            var entityProperty = entity.Properties[propertyName];
            if (entityProperty != null)
            {
                var enumMetaType = GetEntityPropertyMetaFieldType(entity, propertyName);
                if (enumMetaType.McDataType == McDataType.Enum)
                {
                    // A null value, or a name that matches no item, clears the property to null
                    // instead of throwing.
                    int? intValue = null;
                    if (value != null)
                    {
                        // Item names match case-insensitively with invariant culture. For example,
                        // "open" matches an item named "Open".
                        var enumItem = MetaEnum.GetItems(enumMetaType).FirstOrDefault(x => x.Name.Equals(value, StringComparison.InvariantCultureIgnoreCase));
                        if (enumItem != null)
                        {
                            intValue = enumItem.Handle;
                        }
                    }
                    entityProperty.Value = intValue;
                }
            }
        }

        /// <summary>
        /// Gets the Meta Field Type for an Entity's property.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <param name="fieldName">Name of the field.</param>
        /// <returns></returns>
        public static MetaFieldType GetEntityPropertyMetaFieldType(EntityObject entity, string fieldName)
        {
            MetaFieldType retVal = null;

            // Null when the entity's meta class or field cannot be found. Callers must check for
            // null.
            MetaField enumField = GetEntityPropertyMetaField(entity, fieldName);
            if (enumField != null)
            {
                retVal = enumField.GetMetaType();
            }
            return retVal;
        }

        /// <summary>
        /// Converts a Meta mulit select enum value to a managed enum value with the [Flags] attribute.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="propVal">The property val.</param>
        /// <returns></returns>
        public static T MetaMultiSelectedEnumValueToManagedEnumValue<T>(int[] propVal)
        {
            if (propVal == null)
                throw new ArgumentNullException("propVal");

            // ORs the selected item values into one flag value. For example, {1, 4} gives 5, and
            // an empty array gives 0.
            int intValue = 0;
            foreach (int value in propVal)
            {
                intValue = intValue | value;
            }
            
            // Parses the number as a string so it works for any enum type T. A value with no
            // defined flags still parses to the raw number.
            return (T)Enum.Parse(typeof(T), intValue.ToString());
        }

        /// <summary>
        /// Converts a Managed enum value with [Flags] attritube to a Meta multi select enum value.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="enumVal">The enum val.</param>
        /// <returns></returns>
        public static int[] ManagedEnumValueToMetaMultiSelectEnumValue<T>(T enumVal)
        {
            int intVal = Convert.ToInt32(enumVal);  // evaluates to combination of set bits, 0101...                        

            // Keeps every declared value that shares a bit with the input. For example, 5 with
            // members 1, 2 and 4 gives {1, 4}. A zero member never matches. The cast to int[] only
            // works for int-based enums.
            return ((int[])Enum.GetValues(typeof(T)))
                .Where(x => (x & Convert.ToInt32(enumVal)) != 0)
                .ToArray();
        }

        /// <summary>
        /// Maps a managed enum to a meta enum.
        /// </summary>
        /// <param name="managedEnumType">Type of the managed enum.</param>
        /// <param name="metaEnumName">Name of the meta enum will be assigned.</param>
        /// <returns></returns>
        public static MetaFieldType ManagedEnumToMetaEnum(Type managedEnumType, string metaEnumName)
        {
            return ManagedEnumToMetaEnum(managedEnumType, metaEnumName, false);
        }

        /// <summary>
        /// Maps a managed enum to a multi select meta enum.
        /// </summary>
        /// <param name="managedEnumType">Type of the managed enum.</param>
        /// <param name="metaEnumName">Name of the meta enum.</param>
        /// <returns></returns>
        public static MetaFieldType ManagedEnumToMultiSelectMetaEnum(Type managedEnumType, string metaEnumName)
        {
            return ManagedEnumToMetaEnum(managedEnumType, metaEnumName, true);
        }

        #region ManagedEnumToMetaEnum
        private static MetaFieldType ManagedEnumToMetaEnum(Type managedEnumType, string metaEnumName, bool multiSelect)
        {
            if (managedEnumType == null)
                throw new ArgumentNullException("managedEnumType");

            // The same name is used both as the meta enum's name and as its friendly name.
            MetaFieldType metaType = MetaEnum.Create(metaEnumName, metaEnumName, multiSelect);
            // Sort order starts at 1 and follows the declaration order of the enum names.
            int sortOrder = 1;
            foreach (string enumItemName in Enum.GetNames(managedEnumType))
            {
                string friendlyName = GetFriendlyNameEnumItem(managedEnumType, enumItemName);
                // Each meta item's handle is the managed numeric value, so later conversions can
                // move between the two without a lookup table.
                MetaEnum.AddItem(metaType, (int)Enum.Parse(managedEnumType, enumItemName), friendlyName, sortOrder++);
            }
            return metaType;
        }

        private static string GetFriendlyNameEnumItem(Type enumType, string fieldName)
        {
            string retVal = fieldName;

            // Uses the attribute's name when present and non-empty. Otherwise the member name is
            // kept.
            MetaEnumItemNameAttribute attr = Attribute.GetCustomAttribute(
                enumType.GetField(fieldName, BindingFlags.Static | BindingFlags.Public), typeof(MetaEnumItemNameAttribute))
                as MetaEnumItemNameAttribute;

            if (attr != null && !string.IsNullOrEmpty(attr.EnumItemName))
            {
                retVal = attr.EnumItemName;
            }
            return retVal;
        }
        #endregion

        #region Helpers
        private static MetaField GetEntityPropertyMetaField(EntityObject entity, string fieldName)
        {
            MetaField retVal = null;
            // Resolves through the current data context, which must be set up before these helpers
            // are called.
            MetaClass metaClass = DataContext.Current.GetMetaClass(entity.MetaClassName);
            if (metaClass != null)
            {
                retVal = metaClass.Fields[fieldName];
            }
            return retVal;
        }
        #endregion
    }
}
