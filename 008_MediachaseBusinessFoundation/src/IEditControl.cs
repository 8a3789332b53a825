using Mediachase.BusinessFoundation.Data;
using Mediachase.Data.Provider;
using Mediachase.BusinessFoundation.Data.Meta.Management;

namespace Mediachase.BusinessFoundation
{
	/// <summary>
	/// Field editor control; TabIndex is write-only, and BindData configures the control from a
	/// meta field.
	/// </summary>
	public interface IEditControl
	{
		/// <summary>
		/// Gets or sets the value.
		/// </summary>
		/// <value>The value.</value>
		object Value { get; set; }

		/// <summary>
		/// Gets or sets the name of the field.
		/// </summary>
		/// <value>The name of the field.</value>
		string FieldName { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether [show system label].
		/// </summary>
		/// <value><c>true</c> if [show system label]; otherwise, <c>false</c>.</value>
		bool ShowLabel { get; set; }

		/// <summary>
		/// Gets or sets the label.
		/// </summary>
		/// <value>The label.</value>
		string Label { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether [allow nulls].
		/// </summary>
		/// <value><c>true</c> if [allow nulls]; otherwise, <c>false</c>.</value>
		bool AllowNulls { get; set; }

		/// <summary>
		/// Gets or sets the row count.
		/// </summary>
		/// <value>The row count.</value>
		int RowCount { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether [read only].
		/// </summary>
		/// <value><c>true</c> if [read only]; otherwise, <c>false</c>.</value>
		bool ReadOnly { get; set; }

		/// <summary>
		/// Gets or sets the width of the label.
		/// </summary>
		/// <value>The width of the label.</value>
		string LabelWidth { get; set; }

		/// <summary>
		/// Sets the index of the tab.
		/// </summary>
		/// <value>The index of the tab.</value>
		short TabIndex { set; }

		/// <summary>
		/// Binds the data.
		/// </summary>
		/// <param name="field">The field.</param>
		void BindData(MetaField field);
	}
}
