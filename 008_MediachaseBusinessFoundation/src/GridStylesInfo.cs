namespace Mediachase.BusinessFoundation
{
	/// <summary>
	/// The CSS classes of a grid's parts, passed as JSON to the grid header behavior.
	/// </summary>
	public class GridStylesInfo
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="GridStylesInfo"/> class.
		/// </summary>
		public GridStylesInfo(string headerCssClass, string gridCssClass, string footerCssClass, string headerInnerCssClass, string gridInnerCssClass, string gridSelectedRowCssClass)
		{
			HeaderCssClass = headerCssClass;
			GridCssClass = gridCssClass;
			FooterCssClass = footerCssClass;
			HeaderInnerCssClass = headerInnerCssClass;
			GridInnerCssClass = gridInnerCssClass;
			GridSelectedRowCssClass = gridSelectedRowCssClass;
		}

		public string HeaderCssClass { get; set; }
		public string GridCssClass { get; set; }
		public string FooterCssClass { get; set; }
		public string HeaderInnerCssClass { get; set; }
		public string GridInnerCssClass { get; set; }
		public string GridSelectedRowCssClass { get; set; }
	}
}
