using System;
using System.Collections.Generic;

namespace Mediachase.Commerce.InventoryService
{
    /// <summary>
    /// Argument checks for the sequences handed to the inventory service.
    /// </summary>
    internal static class EnumerableExtensions
    {
        /// <summary>
        /// Returns the sequence, or throws <see cref="ArgumentNullException"/> when it is null.
        /// </summary>
        /// <param name="source">The sequence to check.</param>
        /// <param name="parameterName">The name of the argument, for the exception.</param>
        public static IEnumerable<T> EnsureNotNull<T>(this IEnumerable<T> source, string parameterName)
        {
            if (source == null)
            {
                throw new ArgumentNullException(parameterName);
            }
            return source;
        }
    }
}
