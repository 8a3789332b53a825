using System;
using Mediachase.MetaDataPlus;
using Mediachase.MetaDataPlus.Configurator;

namespace Mediachase.Commerce.Orders
{
	/// <summary>
	/// Is Gift Meta Field
	/// </summary>
	public class IsGiftField : RequiredMetaFieldBase
	{
		/// <summary>
		/// Field name for meta field
		/// </summary>
		public const string FieldName = "Epi_IsGift";

		/// <summary>
		/// Gets a value indicating whether [use standard edit control].
		/// </summary>
		/// <value>
		/// <c>true</c> if [use standard edit control]; otherwise, <c>false</c>.
		/// </value>
		public override bool UseStandardEditControl
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="IsGiftField"/> class.
		/// </summary>
		public IsGiftField()
			: base(new string[] { "LineItem" })
		{
		}

		/// <summary>
		/// Gets the meta field.
		/// </summary>
		/// <param name="context">The meta context.</param>
		/// <returns>The <see cref="MetaField"/>.</returns>
		public override MetaField GetMetaField(MetaDataContext context)
		{
			MetaField result = MetaField.Load(context, FieldName);
			// The existing field is loaded first, so repeated calls reuse it instead of creating
			// it again. Creation happens only when the load returns null.
			if (result == null)
			{
				// Created as a Boolean on the LineItem class, which matches the single class name
				// passed to the base constructor.
				result = MetaField.Create(context, typeof(LineItem).FullName,
										  FieldName, "IsGift Property",
										  "The property is specified only for LineItem class. It indicates whether a line item is a gift item or not.",
										  MetaDataType.Boolean, 1,
										  true, false, false, false);
			}

			return result;
		}
	}
}
