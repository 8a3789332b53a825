/*
 * Dock sides with explicit numbers: Top 0, Left 1, Bottom 2, Right 3.
 */
namespace Mediachase.BusinessFoundation
{
	public enum McDockType
	{
		Top = 0,
		Left = 1,
		Bottom = 2,
		Right = 3
	}
}
