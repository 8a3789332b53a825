namespace Mediachase.Data.Provider
{
	/// <summary>
	/// The database type of a <see cref="DataParameter"/>. Each member has the value and the name of
	/// the <see cref="System.Data.SqlDbType"/> it stands for; Integer and Guid are other names of Int
	/// and UniqueIdentifier.
	/// </summary>
	public enum DataParameterType
	{
		Binary = 1,
		Bit = 2,
		Char = 3,
		DateTime = 4,
		Image = 7,
		Int = 8,
		Integer = Int,
		Money = 9,
		NChar = 10,
		NVarChar = 12,
		UniqueIdentifier = 14,
		Guid = UniqueIdentifier,
		VarChar = 22,
		Structured = 30,
		Date = 31
	}
}
