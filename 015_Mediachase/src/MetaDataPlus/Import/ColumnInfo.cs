using Mediachase.MetaDataPlus.Configurator;

namespace Mediachase.MetaDataPlus.Import
{
	/// <summary>
	/// One column an import can map data to: the meta field, how it is filled and whether its
	/// values come from the field's dictionary.
	/// </summary>
	public class ColumnInfo
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ColumnInfo"/> class.
		/// </summary>
		/// <param name="field">The meta field of the column.</param>
		/// <param name="fillTypes">The ways the column may be filled.</param>
		/// <param name="isDictionary">Whether the values come from the field's dictionary.</param>
		public ColumnInfo(MetaField field, FillType fillTypes, bool isDictionary)
		{
			Field = field;
			FillTypes = fillTypes;
			IsDictionary = isDictionary;
		}

		/// <summary>Gets the meta field of the column.</summary>
		public MetaField Field { get; }

		/// <summary>Gets the ways the column may be filled.</summary>
		public FillType FillTypes { get; }

		/// <summary>Gets whether the values come from the field's dictionary.</summary>
		public bool IsDictionary { get; }
	}
}
