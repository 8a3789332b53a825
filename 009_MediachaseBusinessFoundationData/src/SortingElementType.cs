/*
 * Sort directions Asc (zero, the default) and Desc; SqlSerializer sorts enum items with Asc.
 */
namespace Mediachase.BusinessFoundation.Data
{
	public enum SortingElementType
	{
		Asc,
		Desc
	}
}
