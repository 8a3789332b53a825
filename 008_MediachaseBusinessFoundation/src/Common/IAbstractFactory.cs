namespace Mediachase.BusinessFoundation.Common
{
	/// <summary>
	/// Factory that creates several product types; IsProduct tells whether T can be created.
	/// </summary>
	public interface IAbstractFactory
	{
		/// <summary>
		/// Creates the specified obj.
		/// </summary>
		/// <param name="obj">The obj.</param>
		T Create<T>(object obj);

		/// <summary>
		/// Determines whether this instance is product.
		/// </summary>
		/// <returns>
		/// 	<c>true</c> if this instance is product; otherwise, <c>false</c>.
		/// </returns>
		bool IsProduct<T>();
	}
}
