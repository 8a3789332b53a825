namespace Mediachase.BusinessFoundation
{
	/// <summary>
	/// Numbers are explicit and not contiguous, with 3 to 5 unused; keep them when adding members.
	/// </summary>
	public enum ConditionElementType
	{
		NotSet = 0,
		Text = 1,
		Integer = 2,
		SingleSelect = 6,
		MultiSelect = 7,
		Custom = 255
	}
}
