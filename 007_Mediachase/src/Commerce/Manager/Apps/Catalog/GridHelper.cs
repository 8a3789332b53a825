using ComponentArt.Web.UI;
using Mediachase.Web.Console;
using Mediachase.Web.Console.Config;

namespace Mediachase.Commerce.Manager.Apps.Catalog
{
	/// <summary>
	/// Sets up the grids of the catalog tabs from the console's view configuration.
	/// </summary>
	internal static class GridHelper
	{
		/// <summary>
		/// Shows in the grid the columns of the app's view, in their configured order; a view the
		/// configuration lacks leaves the grid's columns as they are.
		/// </summary>
		public static void BindGrid(Grid grid, string appId, string viewId)
		{
			AdminView view = ManagementContext.Current.FindView(appId, viewId, null);
			if (view == null)
				return;
			grid.Columns.Clear();
			foreach (ViewColumn column in view.Columns)
			{
				if (!string.IsNullOrEmpty(column.DataField))
					grid.Columns.Add(column.DataField);
			}
		}
	}
}
