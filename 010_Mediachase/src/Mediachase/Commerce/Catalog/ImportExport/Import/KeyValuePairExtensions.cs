using System.Collections.Generic;

namespace Mediachase.Commerce.Catalog.ImportExport.Import
{
    /// <summary>
    /// Lets a key and value pair be taken apart in a foreach, which the framework of this build
    /// does not offer itself.
    /// </summary>
    internal static class KeyValuePairExtensions
    {
        /// <summary>
        /// Gives the key and the value of the pair.
        /// </summary>
        public static void Deconstruct<TKey, TValue>(this KeyValuePair<TKey, TValue> pair, out TKey key, out TValue value)
        {
            key = pair.Key;
            value = pair.Value;
        }
    }
}
