using Mediachase.BusinessFoundation.Data;
using Mediachase.Data.Provider;

namespace Mediachase.BusinessFoundation
{
	/// <summary>
	/// Filter input control; IsDesign marks designer mode, and BindData takes an untyped data
	/// source.
	/// </summary>
	public interface IFilterControl
	{
		/// <summary>
		/// Gets or sets the value.
		/// </summary>
		/// <value>The value.</value>
		FilterElement Value { get; set; }

		/// <summary>
		/// Gets or sets the label.
		/// </summary>
		/// <value>The label.</value>
		string Label { get; set; }

		/// <summary>
		/// Gets or sets the filter field.
		/// </summary>
		/// <value>The filter field.</value>
		string FilterField { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this instance is design.
		/// </summary>
		/// <value><c>true</c> if this instance is design; otherwise, <c>false</c>.</value>
		bool IsDesign { get; set; }

		/// <summary>
		/// Binds the data.
		/// </summary>
		/// <param name="reader">The reader.</param>
		void BindData(object reader);
	}
}
