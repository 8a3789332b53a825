/*
 * Describes a decimal meta field for line items and supplies it on demand, reusing a stored
 * definition when one exists and creating it otherwise.
 */
using Mediachase.MetaDataPlus;
using Mediachase.MetaDataPlus.Configurator;

namespace Mediachase.Commerce.Orders
{
    public class FreeQuantityField : RequiredMetaFieldBase
    {
        public const string FieldName = "Epi_FreeQuantity";

        public override bool UseStandardEditControl
        {
            get
            {
                return false;
            }
        }

        public FreeQuantityField() : base(new[] { "LineItem" })
        {
        }

        public override MetaField GetMetaField(MetaDataContext context)
        {
            // Loading by name first keeps repeated calls from creating a second field; creation
            // runs only when this load returns null.
            MetaField metaField = MetaField.Load(context, FieldName);
            if (metaField != null)
            {
                return metaField;
            }

            // The new field is created against the full type name of LineItem and holds decimal
            // data.
            metaField = MetaField.Create(context, typeof(LineItem).FullName,
            FieldName,
            "FreeQuantity Property",
            "The property is specified only for LineItem class. It contains the amount of free quantity.",
            MetaDataType.Decimal,
            8,
            true,
            false,
            false,
            false);

            return metaField;
        }
    }
}
