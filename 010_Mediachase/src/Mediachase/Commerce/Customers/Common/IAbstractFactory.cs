namespace Mediachase.Commerce.Customers.Common
{
	/// <summary>
	/// Represents some form of abstract factory
	/// </summary>
	public interface IAbstractFactory
	{
		/// <summary>
		/// Creates a type given some state information
		/// </summary>
		T Create<T>(object obj);
		/// <summary>
		/// Determines whether this instance is product the specified type contract.
		/// </summary>
		/// <returns>
		/// 	<c>true</c> if this instance is product the specified type contract created; otherwise, <c>false</c>.
		/// </returns>
		bool IsProduct<T>();
	}

	/// <summary>
	/// Factory method for the type specified.
	/// </summary>
	/// <typeparam name="T">The type to return</typeparam>
	public interface IFactoryMethod<T>
	{
		/// <summary>
		/// Getes an instance of a type given some state information
		/// </summary>
		/// <param name="obj">The object.</param>
		T Create(object obj);
	}
}
