using System;

namespace Mediachase.Commerce.Engine
{
    /// <summary>
    /// Represents the error that occurs when a duplicated property is registered.
    /// </summary>
    public class DuplicatedPropertyException : Exception
    {
        /// <summary>
        /// Gets the name of the property.
        /// </summary>
        /// <value>The name of the property.</value>
        public string PropertyName { get; }

        /// <summary>
        /// Gets the existing type.
        /// </summary>
        /// <value>The type of the registered.</value>
        public Type RegisteredType { get; }

        /// <summary>
        /// Gets the type of the new.
        /// </summary>
        /// <value>The type of the new.</value>
        public Type ApplyingType { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DuplicatedPropertyException"/> class.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="existingType">The existing type.</param>
        /// <param name="newType">The new type.</param>
        public DuplicatedPropertyException(string propertyName, Type existingType, Type newType)
            : base($"It exists already a property which has the same name '{propertyName}' but has type '{newType.FullName}', not type '{existingType.FullName}'")
        {
            // The message already names both types; these properties expose them for callers
            // handling the conflict.
            PropertyName = propertyName;
            RegisteredType = existingType;
            ApplyingType = newType;
        }
    }
}
