/*
 * Decides whether a field value really changed: null and an empty MetaDictionaryItem array count
 * as equal, arrays and other structural values compare by content, and MetaStringDictionary by its
 * own Equals.
 */
using System.Collections;
using Mediachase.MetaDataPlus.Configurator;
using EPiServer.ServiceLocation;

namespace Mediachase.MetaDataPlus
{
    [ServiceConfiguration]
    internal class FieldEvaluator
    {
        public bool IsChangeForRequiredField(object oldValue, object newValue, MetaDataType type)
        {
            if (!IsChange(oldValue, newValue))
            {
                return false;
            }

            // Clearing to null only counts when the old value differs from the type's default.
            return newValue != null || !MetaDataTypes.GetDefaultValue(type).Equals(oldValue);
        }

        public bool IsChange(object? oldValue, object? newValue)
        {
            if (Equals(oldValue, newValue))
            {
                return false;
            }

            if (newValue is not null and MetaDictionaryItem[] array && array.Length == 0 && oldValue == null)
            {
                return false;
            }

            if (oldValue is not null and MetaDictionaryItem[] array2 && array2.Length == 0 && newValue == null)
            {
                return false;
            }

            // Two separate arrays {1,2} and {1,2} fail the reference Equals above, but this
            // content comparison reports no change.
            if (newValue is IStructuralEquatable structuralEquatable)
            {
                return !structuralEquatable.Equals(oldValue, StructuralComparisons.StructuralEqualityComparer);
            }

            if (newValue is MetaStringDictionary metaStringDictionary)
            {
                return !metaStringDictionary.Equals(oldValue);
            }

            return true;
        }
    }
}
