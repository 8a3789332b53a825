/*
 * The four kinds of collection change: an item added, removed or replaced, or the collection
 * cleared.
 */
namespace Mediachase.BusinessFoundation.Data
{
	public enum CollectionChangeType
	{
		Added,
		Removed,
		Replaced,
		Cleared
	}
}
