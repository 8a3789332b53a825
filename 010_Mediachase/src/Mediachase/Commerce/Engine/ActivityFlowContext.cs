using System;
using System.Collections.Generic;
using EPiServer.Logging;
using Mediachase.Commerce.Extensions;

namespace Mediachase.Commerce.Engine
{
    /// <summary>
    /// Activity flow context. Not used in the current version of Mediachase.Commerce. Kept for compatibility.
    /// </summary>
    [Obsolete("This class is no longer used. Will be removed in the next major version.")]
    public class ActivityFlowContext
    {
        [NonSerialized] private static readonly ILogger _log = LogManager.GetLogger(typeof(ActivityFlowContext));

        /// <summary>
        /// Gets the properties.
        /// </summary>
        public readonly Dictionary<string, object> Properties;

        /// <summary>
        /// Initializes a new instance of the <see cref="ActivityFlowContext"/> class.
        /// </summary>
        public ActivityFlowContext()
            : this(new Dictionary<string, object>())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ActivityFlowContext"/> class.
        /// </summary>
        /// <param name="properties">The context properties.</param>
        public ActivityFlowContext(Dictionary<string, object> properties)
        {
            // A null dictionary is replaced with an empty one, so Properties is never null.
            Properties = properties ?? new Dictionary<string, object>();
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <param name="name">The name.</param>
        public T GetValue<T>(string name)
        {
            if (_log.IsDebugEnabled())
            {
                _log.DebugBeginMethod("GetValue", name);
            }

            // Throws if the name was never set or registered, and also when the stored value
            // cannot be cast to T.
            return (T)Properties[name];
        }

        /// <summary>
        /// Sets the value.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="value">The value.</param>
        public void SetValue(string name, object value)
        {
            if (_log.IsDebugEnabled())
            {
                _log.DebugBeginMethod("SetValue", name, value);
            }

            Properties[name] = value;
        }

        /// <summary>
        /// Registers the specified name.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="type">The type.</param>
        /// <param name="modelType">Type of the model.</param>
        public object Register(string name, Type type, Type modelType)
        {
            // Logged unconditionally through Debug, unlike the guarded calls above.
            _log.Debug($"Registering property name:{ name}, type:{type.FullName} of { modelType.FullName}.");

            if (!Properties.ContainsKey(name))
            {
                Properties[name] = GetDefault(type);
            }
            else
            {
                var existingType = Properties[name]?.GetType();
                // A repeated registration is accepted when the stored value is null, or the types
                // match or are related by inheritance in either direction.
                if (existingType != null && existingType != type && // to avoid exception when the properties were registered for several times
                    !existingType.IsSubclassOf(type) && !existingType.IsAssignableFrom(type))
                {
                    throw new DuplicatedPropertyException(name, existingType, type);
                }
            }

            // Returns the stored value, which may be the one set earlier rather than a new
            // default.
            return Properties[name];
        }

        /// <summary>
        /// Gets the default value for the type specified, or null if default value is not available.
        /// </summary>
        public T GetDefaultGeneric<T>()
        {
            return default(T);
        }

        private object GetDefault(Type type)
        {
            // Calls the generic method through reflection to get default(T) for a runtime Type,
            // since value types need a boxed zero.
            object result =
                GetType()
                .GetMethod("GetDefaultGeneric")
                .MakeGenericMethod(type)
                .Invoke(this, null);

            if (result == null)
            {
                // Reference types get an empty string or a new instance instead of null; abstract
                // types stay null.
                if (type == typeof(string))
                {
                    return string.Empty;
                }
                if (!type.IsAbstract)
                {
                    // Requires a parameterless constructor, otherwise this throws.
                    return Activator.CreateInstance(type);
                }
            }

            return result;
        }
    }
}
