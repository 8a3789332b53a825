using Mediachase.BusinessFoundation.Data.Sql;

namespace Mediachase.BusinessFoundation.Data.Sql.Management
{
	/// <summary>
	/// This enum declares join types for FROM clause.
	/// </summary>
	public enum JoinType
	{
		/// <summary>
		/// INNER type.
		/// </summary>
		Inner = 0,
		/// <summary>
		/// LEFT OUTER type.
		/// </summary>
		LeftOuter = 1,
		/// <summary>
		/// RIGHT OUTER type.
		/// </summary>
		RightOuter = 2,
		/// <summary>
		/// FULL OUTER type.
		/// </summary>
		FullOuterJoin = 3,
		
		/// <summary>
		/// CROSS JOIN type.
		/// </summary>
		CrossJoin = 4
	}
}
