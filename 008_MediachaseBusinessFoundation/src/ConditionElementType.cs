namespace Mediachase.BusinessFoundation
{
	/// <summary>
	/// Numbers are explicit; keep them when adding members. Default, Select and Select_Multiple are
	/// other names of NotSet, SingleSelect and MultiSelect.
	/// </summary>
	public enum ConditionElementType
	{
		NotSet = 0,
		Text = 1,
		Integer = 2,
		Boolean = 3,
		IsNull = 4,
		IsNotNull = 5,
		SingleSelect = 6,
		MultiSelect = 7,
		Default = NotSet,
		Select = SingleSelect,
		Select_Multiple = MultiSelect,
		Custom = 255
	}
}
