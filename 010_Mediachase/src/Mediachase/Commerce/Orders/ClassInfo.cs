using System;
using System.Reflection;

namespace Mediachase.Commerce.Orders
{
    /// <summary>
    /// A configured order class: the type and its parameterless constructor, public or not.
    /// </summary>
    public class ClassInfo
    {
        /// <summary>
        /// Gets the type.
        /// </summary>
        public Type Type { get; private set; }

        /// <summary>
        /// Gets the parameterless constructor, or null.
        /// </summary>
        public ConstructorInfo DefaultConstructor { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ClassInfo"/> class from an assembly-qualified type name.
        /// </summary>
        /// <param name="typeName">Name of the type.</param>
        public ClassInfo(string typeName) : this(Type.GetType(typeName))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ClassInfo"/> class.
        /// </summary>
        /// <param name="type">The type.</param>
        public ClassInfo(Type type)
        {
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }
            Type = type;
            DefaultConstructor = type.GetConstructor(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public, null, Type.EmptyTypes, null);
        }

        /// <summary>
        /// Creates an instance through the parameterless constructor.
        /// </summary>
        public object CreateInstance()
        {
            if (DefaultConstructor == null)
            {
                throw new MissingMethodException(Type.FullName, ".ctor");
            }
            return DefaultConstructor.Invoke(new object[0]);
        }
    }
}
