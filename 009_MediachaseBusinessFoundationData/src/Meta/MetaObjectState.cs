namespace Mediachase.BusinessFoundation.Data.Meta
{
	/// <summary>
	/// This enum defines not commited state in the current MetaObject
	/// </summary>
	public enum MetaObjectState
	{
		/// <summary>
		/// Values are distinct powers of two, leaving room for bitwise tests.
		/// </summary>
		Unchanged = 2,
		Created = 4,
		Deleted = 8,
		Modified = 16,
	}
}
