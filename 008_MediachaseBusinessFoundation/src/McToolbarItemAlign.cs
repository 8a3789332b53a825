/*
 * Toolbar item alignment is Left or Right, and Left is the zero default.
 */
namespace Mediachase.BusinessFoundation
{
	public enum McToolbarItemAlign
	{
		Left,
		Right
	}
}
