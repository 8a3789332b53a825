using System.Linq;

namespace Mediachase.Commerce.Extensions
{
    /// <summary>
    /// Provides extension methods related to integer arrays.
    /// </summary>
    internal static class IntegerArrayExtensions
    {
        /// <summary>
        /// Gets the combined key.
        /// </summary>
        /// <param name="array">The integer array.</param>
        /// <returns>A string that represents combined key.</returns>
        public static string GetCombinedKey(this int[] array)
        {
            // Null gives an empty key, the same result as an empty array.
            if (array == null)
            {
                return string.Empty;
            }

            // Duplicates are dropped and values sorted, so {3,1,3} and {1,3} both yield "1:3".
            return string.Join(":", array.Distinct().OrderBy(x => x));
        }
    }
}
