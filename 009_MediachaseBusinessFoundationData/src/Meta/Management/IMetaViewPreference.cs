namespace Mediachase.BusinessFoundation.Data.Meta.Management
{
	/// <summary>
	/// UI Profile
	/// </summary>
	public interface IMetaViewPreference
	{
		/// <summary>
		/// Gets the filters.
		/// </summary>
		/// <returns></returns>
		FilterElementCollection GetFilters();

		/// <summary>
		/// Gets the sorting.
		/// </summary>
		/// <returns></returns>
		SortingElementCollection GetSorting();

		/// <summary>
		/// Gets the visible meta field.
		/// </summary>
		/// <returns></returns>
		MetaField[] GetVisibleMetaField();
	}
}
