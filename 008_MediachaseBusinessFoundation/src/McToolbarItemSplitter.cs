/*
 * Splitter placement for a toolbar item: none, left, right or both.
 */
namespace Mediachase.BusinessFoundation
{
	public enum McToolbarItemSplitter
	{
		None,
		Left,
		Right,
		Both
	}
}
