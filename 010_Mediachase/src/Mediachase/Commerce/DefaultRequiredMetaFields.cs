/*
 * Registers a fixed set of required meta fields with the base collection, pairing each field with
 * the meta data context it belongs to. Five catalog fields go under the catalog context and two
 * order fields under the order context.
 */
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Orders;
using Mediachase.MetaDataPlus;
using System;

namespace Mediachase.Commerce
{
    /// <summary>
    /// This class is no longer used. Will remain at least until August 2020.
    /// </summary>
    [Obsolete("This class is no longer used. Will remain at least until August 2020.", false)]
    [ServiceConfiguration(typeof(IRequiredMetaFieldCollection))]
    public class DefaultRequiredMetaFields : RequiredMetaFieldCollectionBase
    {
        /// <summary>
        /// Built once when the type is first used, so both contexts are read at that point and
        /// every instance shares this same array.
        /// </summary>
        private static readonly Tuple<MetaDataContext, IRequiredMetaField>[] _requiredFields = new[]
        {
            Tuple.Create(CatalogContext.MetaDataContext, (IRequiredMetaField)new DisplayNameField()),
            Tuple.Create(CatalogContext.MetaDataContext, (IRequiredMetaField)new ExcludedCatalogEntryMarketsField()),
            Tuple.Create(CatalogContext.MetaDataContext, (IRequiredMetaField)new IsPublishedField()),
            Tuple.Create(CatalogContext.MetaDataContext, (IRequiredMetaField)new StartPublishField()),
            Tuple.Create(CatalogContext.MetaDataContext, (IRequiredMetaField)new StopPublishField()),
            Tuple.Create(OrderContext.MetaDataContext, (IRequiredMetaField)new ParentOrderGroupIdField()),
            Tuple.Create(OrderContext.MetaDataContext, (IRequiredMetaField)new IsGiftField())
        };

        /// <summary>
        /// Hands the shared array to the base class as it is.
        /// </summary>
        public DefaultRequiredMetaFields()
            : base(_requiredFields)
        {
        }
    }
}
