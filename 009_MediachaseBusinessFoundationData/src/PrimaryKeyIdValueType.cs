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
		/// A Guid key, given to a new object when it is saved; the customer classes, whose keys their code reads as
		/// Guids (contact ids are the orders' customer ids), are made with it. The same as Guid.
		/// </summary>
		Identity = Guid,
		/// <summary>
		/// A 32-bit integer key; the same as <see cref="Integer"/>.
		/// </summary>
		Int32 = Integer
	}
}
