namespace Mediachase.BusinessFoundation.Data
{
	/// <summary>
	/// The kind of value a primary key id holds.
	/// </summary>
	public enum PrimaryKeyIdValueType
	{
		Unknown,
		Integer,
		Guid,
		/// <summary>
		/// An integer key the database assigns; the same as Integer.
		/// </summary>
		Identity = Integer
	}
}
