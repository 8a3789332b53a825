/*
 * Table layout modes, with View at zero and Designer at one.
 */
namespace Mediachase.BusinessFoundation
{
	public enum TableLayoutModeType
	{
		View = 0,
		Designer = 1
	}
}
