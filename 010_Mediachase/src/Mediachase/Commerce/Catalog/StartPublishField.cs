using System;
using Mediachase.MetaDataPlus;
using Mediachase.MetaDataPlus.Configurator;
using Mediachase.Commerce.Extensions;
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Commerce.Catalog.Managers;
using Mediachase.Commerce.Storage;
using Mediachase.Commerce.Markets;

namespace Mediachase.Commerce.Catalog
{
    /// <summary>
    /// Provides methods for manipulating the CatalogEntry/CatalogNode "StartPublish" meta field.
    /// An "StartPublish" meta field has a field name of Epi_StartPublish
    /// </summary>
    public class StartPublishField : RequiredMetaFieldBase
    {

        public const string FieldName = "Epi_StartPublish";

        /// <summary>
        /// It's not recommended to use the standard column edit control for this field.
        /// </summary>
        /// <value><c>true</c> if [use standard edit control]; otherwise, <c>false</c>.</value>
        public override bool UseStandardEditControl => false;

        /// <summary>
        /// Applies to both the CatalogEntry and CatalogNode meta classes.
        /// </summary>
        public StartPublishField()
            :base(new[] { "CatalogEntry", "CatalogNode" })
        {
        }

        /// <summary>
        /// Creates the date-time field only when loading by name finds nothing; an existing field
        /// is returned as stored, so changing the arguments below does not alter it.
        /// </summary>
        public override MetaField GetMetaField(MetaDataContext context)
        {
            MetaField metaField = MetaField.Load(context, FieldName);
            // If field wasn't found - create it
            if (metaField == null)
            {
                // The class namespace is passed as the field's namespace argument.
                var strAppDataClassName = typeof(StartPublishField).Namespace;
                metaField = MetaField.Create(
                    context,
                    strAppDataClassName,
                    FieldName,
                    "Start publish date",
                    "Start publish date that indicate the content is available or not.",
                    MetaDataType.DateTime,
                    8,
                    true,
                    true,
                    true,
                    false);
            }

            return metaField;
        }
    }
}
