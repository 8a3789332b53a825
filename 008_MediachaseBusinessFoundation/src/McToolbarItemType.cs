/*
 * Toolbar item kinds, explicitly numbered from Button at zero to Spacer at five.
 */
namespace Mediachase.BusinessFoundation
{
	public enum McToolbarItemType
	{
		Button = 0,
		Menu = 1,
		Splitter = 2,
		Text = 3,
		SplitButton = 4,
		Spacer = 5
	}
}
