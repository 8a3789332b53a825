namespace Mediachase.BusinessFoundation.Data.Meta.Management
{
	/// <summary>
	/// Represents identifier type.
	/// </summary>
	public enum MetaIdentifierType
	{
		/// <summary>
		/// Card identifier.
		/// </summary>
		Global = 0,
		/// <summary>
		/// MetaClass identifier.
		/// </summary>
		Class = 1,
		/// <summary>
		/// MetaField identifier.
		/// </summary>
		Field = 2
	}
}
