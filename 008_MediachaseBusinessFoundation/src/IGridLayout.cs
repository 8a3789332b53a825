using Mediachase.Data.Provider;

namespace Mediachase.BusinessFoundation
{
	/// <summary>
	/// Lets a host hide a grid layout's filter, group and detail panes.
	/// </summary>
	public interface IGridLayout
	{
		/// <summary>
		/// Hides the filters.
		/// </summary>
		void HideFilters();

		/// <summary>
		/// Hides the groups.
		/// </summary>
		void HideGroups();

		/// <summary>
		/// Hides the details horizontal.
		/// </summary>
		void HideDetailsHorizontal();

		/// <summary>
		/// Hides the details vertical.
		/// </summary>
		void HideDetailsVertical();
	}
}
