using Mediachase.BusinessFoundation.Data.Meta.Management;
using System;

namespace Mediachase.BusinessFoundation
{
	/// <summary>
	/// Control that edits a meta field's settings, either for a new field of a type in a class or
	/// for an existing field.
	/// </summary>
	public interface IManageControl
	{
		/// <summary>
		/// Gets the default value.
		/// </summary>
		/// <param name="allowNulls">if set to <c>true</c> [allow nulls].</param>
		string GetDefaultValue(bool allowNulls);

		/// <summary>
		/// Gets the field attributes.
		/// </summary>
		/// <value>The field attributes.</value>
		AttributeCollection FieldAttributes { get; }

		/// <summary>
		/// Binds the data.
		/// </summary>
		/// <param name="metaClass">The meta class.</param>
		/// <param name="fieldType">Type of the field.</param>
		void BindData(MetaClass metaClass, string fieldType);

		/// <summary>
		/// Binds the data.
		/// </summary>
		/// <param name="metaField">The meta field.</param>
		void BindData(MetaField metaField);
	}
}
