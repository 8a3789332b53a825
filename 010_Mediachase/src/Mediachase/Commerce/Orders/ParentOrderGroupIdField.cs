using Mediachase.MetaDataPlus;
using Mediachase.MetaDataPlus.Configurator;

namespace Mediachase.Commerce.Orders
{
	/// <summary>
	/// Parent order id field
	/// </summary>
	public class ParentOrderGroupIdField : RequiredMetaFieldBase
	{
		/// <summary>
		/// Identifier for parent order group id
		/// </summary>
		public const string FieldName = "ParentOrderGroupId";

        /// <summary>
		/// Initializes a new instance of the <see cref="ParentOrderGroupIdField"/> class.
		/// </summary>
        public ParentOrderGroupIdField()
            : base(new[] { "PurchaseOrder" })
        {
        }

		/// <summary>
		/// Gets a value indicating whether [use standard edit control].
		/// </summary>
		/// <value>
		/// 	<c>true</c> if [use standard edit control]; otherwise, <c>false</c>.
		/// </value>
		public override bool UseStandardEditControl
		{
			// false means the field is not edited with the standard meta-field control.
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Gets the meta field.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <returns></returns>
		public override MetaField GetMetaField(MetaDataContext context)
		{
			// An existing field is loaded first, so calling this again returns the stored
			// definition instead of creating a duplicate.
			MetaField field = MetaField.Load(context, ParentOrderGroupIdField.FieldName);

			// A new field is created as an Int of length 4 in the
			// "Mediachase.Commerce.Orders.System" namespace; the boolean flags are passed to
			// MetaField.Create as they stand.
			if (field == null)
				field = MetaField.Create(context, "Mediachase.Commerce.Orders.System", ParentOrderGroupIdField.FieldName, "Parent Order Id", "This can be used to relate purchase orders to a payment plan or other order.", MetaDataType.Int, 4, true, false, false, false);

			return field;
		}
	}
}
