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
		Identity = Integer,
		/// <summary>
		/// A 32-bit integer key; the same as <see cref="Integer"/>.
		/// </summary>
		Int32 = Integer
	}
}
