using System;

namespace Mediachase.Commerce.Orders
{
	/// <summary>
	/// Represents a tax value row. Can be used for both order and line item tax object.
	/// </summary>
	public interface ITaxValue
	{
		/// <summary>
		/// Gets the percentage.
		/// </summary>
		/// <value>The percentage.</value>
		Double Percentage { get; }

		/// <summary>
		/// Gets the name.
		/// </summary>
		/// <value>The name.</value>
		String Name { get; }

		/// <summary>
		/// Gets the display name.
		/// </summary>
		/// <value>The display name.</value>
		String DisplayName { get; }

		/// <summary>
		/// Gets the type of the tax.
		/// </summary>
		/// <value>The type of the tax.</value>
		TaxType TaxType { get; }
	}
}
