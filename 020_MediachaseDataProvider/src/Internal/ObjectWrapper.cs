namespace Mediachase.Data.Provider.Internal
{
	/// <summary>
	/// Holds a value in the cache, so that "not found" can be cached too.
	/// </summary>
	/// <typeparam name="T">The value type.</typeparam>
	public class ObjectWrapper<T>
	{
		internal ObjectWrapper(T value, bool isEmpty)
		{
			Value = value;
			IsEmpty = isEmpty;
		}

		/// <summary>
		/// Gets the value; the default of <typeparamref name="T"/> when empty.
		/// </summary>
		public T Value { get; }

		/// <summary>
		/// Gets a value indicating whether this wraps "not found".
		/// </summary>
		public bool IsEmpty { get; }
	}

	/// <summary>
	/// Makes <see cref="ObjectWrapper{T}"/>s.
	/// </summary>
	public static class ObjectWrapper
	{
		/// <summary>
		/// Wraps the value.
		/// </summary>
		/// <param name="value">The value.</param>
		public static ObjectWrapper<T> Create<T>(T value) => new ObjectWrapper<T>(value, false);

		/// <summary>
		/// Makes a wrapper for "not found".
		/// </summary>
		public static ObjectWrapper<T> Empty<T>() => new ObjectWrapper<T>(default(T), true);
	}
}
