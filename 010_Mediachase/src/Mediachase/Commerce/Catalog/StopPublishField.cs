/*
 * Declares the required Epi_StopPublish meta field for catalog entries and nodes, and turns off
 * the standard edit control. GetMetaField loads the field by name from the context. Only when none
 * exists does it create the field as a DateTime in this class's namespace. Repeated calls
 * therefore reuse the stored definition instead of creating it again.
 */
using System.Diagnostics.CodeAnalysis;
using Mediachase.MetaDataPlus;
using Mediachase.MetaDataPlus.Configurator;

namespace Mediachase.Commerce.Catalog
{
    [SuppressMessage("Microsoft.Naming", "CA1708:IdentifiersShouldDifferByMoreThanCase")]
    public class StopPublishField : RequiredMetaFieldBase
    {
        public const string FieldName = "Epi_StopPublish";

        public override bool UseStandardEditControl => false;

        public StopPublishField() : base("CatalogEntry", "CatalogNode") { }

        public override MetaField GetMetaField(MetaDataContext context)
        {
            var field = MetaField.Load(context, FieldName);
            if (field == null)
            {
                var ns = typeof(StopPublishField).Namespace;
                field = MetaField.Create(context, ns, FieldName, "Stop publish date", "Stop publish date that indicate the content is expired or not.", MetaDataType.DateTime, 8, true, true, true, false);
            }

            return field;
        }
    }
}
