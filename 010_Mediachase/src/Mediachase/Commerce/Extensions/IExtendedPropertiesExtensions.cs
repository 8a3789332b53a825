using System;
using EPiServer.Commerce.Storage;
using EPiServer.Framework;

namespace Mediachase.Commerce.Extensions
{
    /// <summary>
    /// Provides operations for managing <see cref="IExtendedProperties"/> instance.
    /// </summary>
    public static class IExtendedPropertiesExtensions
    {
        /// <summary>
        /// Copies all properties of specified source to target and ignore existing ones.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <param name="source">The source whose properties copied from.</param>
        public static void CopyPropertiesFrom(this IExtendedProperties target, IExtendedProperties source)
        {
            CopyPropertiesFrom(target, source, false);
        }

        /// <summary>
        /// Copies all properties of specified source to target and replaces existing ones.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <param name="source">The source whose properties copied from.</param>
        public static void CopyPropertiesWithOverwriteFrom(this IExtendedProperties target, IExtendedProperties source)
        {
            CopyPropertiesFrom(target, source, true);
        }

        /// <summary>
        /// Shared body for both public copies; overwrite decides whether keys already on the target
        /// are replaced.
        /// </summary>
        private static void CopyPropertiesFrom(IExtendedProperties target, IExtendedProperties source, bool overwrite)
        {
            Validator.ThrowIfNull("target", target);
            Validator.ThrowIfNull("source", source);

            // A null target bag cannot be filled, so this is an error, while a null source bag
            // simply means nothing to copy.
            if (target.Properties == null)
            {
                throw new InvalidOperationException("The Properties property of the target parameter can not be null.");
            }
            if (source.Properties == null)
            {
                return;
            }
            // Copying a bag onto itself would change nothing, and with overwrite it would also
            // write into the collection being enumerated.
            if (ReferenceEquals(target, source) || ReferenceEquals(source.Properties, target.Properties))
            {
                return;
            }

            foreach (var key in source.Properties.Keys)
            {
                // Without overwrite, a key already on the target keeps its value even if the
                // source value differs.
                if (overwrite || !target.Properties.ContainsKey(key))
                {
                    target.Properties[key] = source.Properties[key];
                }
            }
        }
    }
}
