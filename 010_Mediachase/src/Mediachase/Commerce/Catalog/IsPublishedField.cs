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
    /// Provides methods for manipulating the CatalogEntry/CatalogNode "IsPublished" meta field.
    /// An "IsPublished" meta field has a field name of Epi_IsPublished
    /// </summary>
    public class IsPublishedField : RequiredMetaFieldBase
    {

        public const string FieldName = "Epi_IsPublished";

        /// <summary>
        /// It's not recommended to use the standard column edit control for this field.
        /// </summary>
        /// <value><c>true</c> if [use standard edit control]; otherwise, <c>false</c>.</value>
        public override bool UseStandardEditControl => false;

        /// <summary>
        /// Applies to both the CatalogEntry and CatalogNode meta classes.
        /// </summary>
        public IsPublishedField()
            :base(new[] { "CatalogEntry", "CatalogNode" })
        {
        }

        /// <summary>
        /// Creates the boolean field only when loading by name finds nothing; an existing field is
        /// returned as stored, so changing the arguments below does not alter it.
        /// </summary>
        public override MetaField GetMetaField(MetaDataContext context)
        {
            MetaField metaField = MetaField.Load(context, FieldName);
            // If field wasn't found - create it
            if (metaField == null)
            {
                // The class namespace is passed as the field's namespace argument.
                var strAppDataClassName = typeof(IsPublishedField).Namespace;
                metaField = MetaField.Create(
                    context,
                    strAppDataClassName,
                    FieldName,
                    "Is published",
                    "Flag to indicate whether the content language is published or not.",
                    MetaDataType.Boolean,
                    1,
                    false,
                    true,
                    true,
                    false);
            }

            return metaField;
        }
    }
}
