namespace Mediachase.BusinessFoundation
{
	/// <summary>
	/// The settings of one visible grid column, passed as JSON to the grid header behavior.
	/// </summary>
	public class GridViewColumnInfo
	{
		/// <summary>
		/// Gets or sets the column width in pixels.
		/// </summary>
		public int Width { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the column can be sorted.
		/// </summary>
		public bool Sortable { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the column can be resized.
		/// </summary>
		public bool Resizable { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the column is a system one (such as a check box column).
		/// </summary>
		public bool IsSystem { get; set; }
	}
}
