using System.Web.UI.WebControls;

namespace Mediachase.Ibn.Web.UI
{
	/// <summary>
	/// One visible column of an entity grid, as its view configuration declares it.
	/// </summary>
	public class EntityGridCustomColumnInfo
	{
		/// <summary>Gets or sets the column's id: its data field, or "checkbox" for the row check box.</summary>
		public string Id { get; set; }

		/// <summary>Gets or sets the configured column type.</summary>
		public string Type { get; set; }

		/// <summary>Gets or sets the data field, or the template control's path for a template column.</summary>
		public string DataField { get; set; }

		/// <summary>Gets or sets the format string of the values.</summary>
		public string FormatString { get; set; }

		/// <summary>Gets or sets the header text.</summary>
		public string Title { get; set; }

		/// <summary>Gets or sets the width in pixels.</summary>
		public int Width { get; set; }

		/// <summary>Gets or sets the grid column whose sort expression the header uses, if any.</summary>
		public DataControlField Column { get; set; }
	}
}
