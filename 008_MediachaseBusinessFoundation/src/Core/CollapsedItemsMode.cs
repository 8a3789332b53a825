/*
 * Items are shown Expanded or Collapsed, and Expanded is the zero default.
 */
namespace Mediachase.BusinessFoundation.Core
{
	public enum CollapsedItemsMode
	{
		Expanded,
		Collapsed
	}
}
