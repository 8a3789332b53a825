namespace Mediachase.BusinessFoundation.Common
{
	/// <summary>
	/// Builds a T from a single untyped argument.
	/// </summary>
	public interface IFactoryMethod<T>
	{
		/// <summary>
		/// Creates the specified obj.
		/// </summary>
		/// <param name="obj">The obj.</param>
		T Create(object obj);
	}
}
