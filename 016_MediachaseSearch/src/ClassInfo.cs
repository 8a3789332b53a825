using System;
using System.ComponentModel;
using System.Reflection;

namespace Mediachase.Search
{
    [Obsolete("Use Type.GetType(string) and Activator.CreateInstance(Type) where necessary. Do not execute inaccessible constructors via reflection. Will remain at least until November 2016.")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ClassInfo
	{
		/// <summary>
		/// Gets the type.
		/// </summary>
		/// <value>The type.</value>
		public Type Type { get; private set; }

		/// <summary>
		/// Gets the default constructor.
		/// </summary>
		/// <value>The default constructor.</value>
		public ConstructorInfo DefaultConstructor { get; private set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="ClassInfo"/> class.
		/// </summary>
		/// <param name="typeName">Name of the type.</param>
		public ClassInfo(string typeName) : this(Type.GetType(typeName))
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="ClassInfo"/> class.
		/// </summary>
		/// <param name="type">The type.</param>
		public ClassInfo(Type type)
		{
			// Type.GetType returns null for a name it cannot resolve, so the string overload
			// reports an unknown type name here as an ArgumentNullException.
			if (type == null)
			{
				throw new ArgumentNullException("type");
			}
			this.Type = type;
			// Non-public constructors are included, so types with a private or protected
			// parameterless constructor still resolve. Static constructors are excluded, and the
			// result is null when no parameterless instance constructor exists.
			this.DefaultConstructor = this.Type.GetConstructor(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public, null, Type.EmptyTypes, null);
		}

		/// <summary>
		/// Creates an instance.
		/// </summary>
		public object CreateInstance()
		{
			// The empty array supplies zero arguments. This throws if no parameterless constructor
			// was found.
			return this.DefaultConstructor.Invoke(Type.EmptyTypes);
		}
	}
}
