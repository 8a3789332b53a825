#region

using System;
using System.Globalization;

#endregion

namespace Mediachase.BusinessFoundation.Data.Meta.Management
{
    /// <summary>
    /// Summary description for AggregationUtil.
    /// </summary>
    public static class AggregationUtil
    {
        /// <summary>
        /// Gets the is default element field name.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <returns></returns>
        public static string GetIsDefaultElementFieldName(MetaClass container)
        {
            if (container == null)
            {
                throw new ArgumentNullException("container");
            }

            // For a container named "Order", this gives "IsDefaultOrderElement". The element class
            // is expected to hold a boolean field with exactly this name.
            return string.Format(CultureInfo.InvariantCulture, "IsDefault{0}Element", container.Name);
        }

        /// <summary>
        /// Gets the container reference field name.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <returns></returns>
        public static string GetContainerReferenceFieldName(MetaClass container)
        {
            if (container == null)
            {
                throw new ArgumentNullException("container");
            }

            // The reference field on the element class has the same name as the container class,
            // so a container named "Order" gives "Order".
            return container.Name;
        }

        /// <summary>
        /// Gets the container reference id field name.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <returns></returns>
        public static string GetContainerReferenceIdFieldName(MetaClass container)
        {
            if (container == null)
            {
                throw new ArgumentNullException("container");
            }

            // Gives "OrderId" for a container named "Order". GetElements filters on this field to
            // find one container's elements.
            return (container.Name + "Id");
        }

        /// <summary>
        /// Gets the element meta class.
        /// </summary>
        /// <param name="aggregation">The aggregation.</param>
        /// <returns></returns>
        public static MetaClass GetElementMetaClass(MetaField aggregation)
        {
            if (aggregation == null)
            {
                throw new ArgumentNullException("aggregation");
            }

            // The element class is found through the aggregation field's "MetaClassName"
            // attribute, not through the field's own class.
            return DataContext.Current.GetMetaClass(aggregation.Attributes.GetValue<string>("MetaClassName"));
        }

        /// <summary>
        /// Gets the elements.
        /// </summary>
        /// <param name="containerMetaClassName">Name of the container meta class.</param>
        /// <param name="aggregationMetaFieldName">Name of the aggregation meta field.</param>
        /// <param name="primaryKeyId">The primary key id.</param>
        /// <returns></returns>
        public static MetaObject[] GetElements(string containerMetaClassName, string aggregationMetaFieldName, PrimaryKeyId primaryKeyId)
        {
            MetaClass container = DataContext.Current.GetMetaClass(containerMetaClassName);
            // Field lookup uses the indexer, so a wrong aggregation field name fails here, before
            // the null check in the overload below runs.
            return GetElements(container.Fields[aggregationMetaFieldName], primaryKeyId);
        }

        /// <summary>
        /// Gets the elements.
        /// </summary>
        /// <param name="aggregation">The aggregation.</param>
        /// <param name="primaryKeyId">The primary key id.</param>
        /// <returns></returns>
        public static MetaObject[] GetElements(MetaField aggregation, PrimaryKeyId primaryKeyId)
        {
            if (aggregation == null)
            {
                throw new ArgumentNullException("aggregation");
            }

            // The aggregation field belongs to the container class, so aggregation.MetaClass is
            // the container. Its name gives the reference field on the element class.
            MetaClass elementMetaClass = AggregationUtil.GetElementMetaClass(aggregation);
            string containerReferenceIdFieldName = AggregationUtil.GetContainerReferenceIdFieldName(aggregation.MetaClass);
            return MetaObject.List(elementMetaClass, new FilterElement[] { FilterElement.EqualElement(containerReferenceIdFieldName, primaryKeyId) });
        }

        /// <summary>
        /// Gets the default element.
        /// </summary>
        /// <param name="containerMetaClassName">Name of the container meta class.</param>
        /// <param name="aggregationMetaFieldName">Name of the aggregation meta field.</param>
        /// <param name="primaryKeyId">The primary key id.</param>
        /// <returns></returns>
        public static MetaObject GetDefaultElement(string containerMetaClassName, string aggregationMetaFieldName, PrimaryKeyId primaryKeyId)
        {
            MetaClass container = DataContext.Current.GetMetaClass(containerMetaClassName);
            return GetDefaultElement(container.Fields[aggregationMetaFieldName], primaryKeyId);
        }

        /// <summary>
        /// Gets the default element.
        /// </summary>
        /// <param name="aggregation">The aggregation.</param>
        /// <param name="primaryKeyId">The primary key id.</param>
        /// <returns></returns>
        public static MetaObject GetDefaultElement(MetaField aggregation, PrimaryKeyId primaryKeyId)
        {
            if (aggregation == null)
            {
                throw new ArgumentNullException("aggregation");
            }
            MetaClass elementMetaClass = AggregationUtil.GetElementMetaClass(aggregation);
            string isDefaultElementFieldName = AggregationUtil.GetIsDefaultElementFieldName(aggregation.MetaClass);
            string containerReferenceIdFieldName = AggregationUtil.GetContainerReferenceIdFieldName(aggregation.MetaClass);
            // Both filters must match. Nothing here enforces a single default, so if several
            // elements are flagged, only the first returned is used, and null means none is
            // flagged.
            MetaObject[] metaObjectArray = MetaObject.List(elementMetaClass, new FilterElement[] { FilterElement.EqualElement(containerReferenceIdFieldName, primaryKeyId), FilterElement.EqualElement(isDefaultElementFieldName, true) });
            if (metaObjectArray.Length == 0)
            {
                return null;
            }
            return metaObjectArray[0];
        }

        /// <summary>
        /// Resets all default element.
        /// </summary>
        /// <param name="aggregation">The aggregation.</param>
        /// <param name="primaryKeyId">The primary key id.</param>
        public static void ResetAllDefaultElement(MetaField aggregation, PrimaryKeyId primaryKeyId)
        {
            // PrimaryKeyId.Empty as the exclusion means every element of the container is cleared.
            ResetAllDefaultElement(aggregation, primaryKeyId, PrimaryKeyId.Empty);
        }

        /// <summary>
        /// Resets all default element.
        /// </summary>
        /// <param name="aggregation">The aggregation.</param>
        /// <param name="primaryKeyId">The primary key id.</param>
        /// <param name="excludeElementId">The exclude element id.</param>
        public static void ResetAllDefaultElement(MetaField aggregation, PrimaryKeyId primaryKeyId, PrimaryKeyId excludeElementId)
        {
            if (aggregation == null)
            {
                throw new ArgumentNullException("aggregation");
            }
            // The clears share one transaction so that a failed Save cannot leave the flags half
            // reset. Commit is called only after every element has been saved, and leaving the
            // using block without it does not commit.
            using (TransactionScope transaction = DataContext.Current.BeginTransaction())
            {
                string isDefaultElementFieldName = AggregationUtil.GetIsDefaultElementFieldName(aggregation.MetaClass);
                foreach (MetaObject element in GetElements(aggregation, primaryKeyId))
                {
                    // Passing the id of the element about to become default keeps its flag
                    // unchanged. Elements that match the exclusion are not saved.
                    if (element.PrimaryKeyId.Value != excludeElementId)
                    {
                        // Elements that are already false are still saved, so each call writes one
                        // row for every element except the excluded one.
                        element.Properties[isDefaultElementFieldName].Value = false;
                        element.Save();
                    }
                }
                transaction.Commit();
            }
        }

        /// <summary>
        /// Deletes all elements.
        /// </summary>
        /// <param name="aggregation">The aggregation.</param>
        /// <param name="primaryKeyId">The primary key id.</param>
        public static void DeleteAllElements(MetaField aggregation, PrimaryKeyId primaryKeyId)
        {
            if (aggregation == null)
            {
                throw new ArgumentNullException("aggregation");
            }
            // The deletes run in one transaction, so if any Delete throws before Commit, none of
            // them is committed. A container with no elements still opens and commits an empty
            // transaction.
            using (TransactionScope transaction = DataContext.Current.BeginTransaction())
            {
                foreach (MetaObject element in GetElements(aggregation, primaryKeyId))
                {
                    element.Delete();
                }
                transaction.Commit();
            }
        }
    }
}
