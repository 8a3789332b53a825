using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace EPiServer.Business.Commerce.Providers
{
    /// <summary>
    /// The mapping store of the catalog page provider: its keys join several values into one string.
    /// </summary>
    public class MappedPPDB
    {
        private const char LengthSeparator = ':';

        /// <summary>
        /// Joins the values into one key. Each value is written after its length, so a value may hold any character.
        /// </summary>
        /// <param name="values">The values.</param>
        /// <returns>The key.</returns>
        public static string BuildKey(params string[] values)
        {
            if (values == null) throw new ArgumentNullException("values");
            var key = new StringBuilder();
            foreach (string value in values)
            {
                string item = value ?? string.Empty;
                key.Append(item.Length.ToString(CultureInfo.InvariantCulture)).Append(LengthSeparator).Append(item);
            }
            return key.ToString();
        }

        /// <summary>
        /// Splits a key built by <see cref="BuildKey"/> into its values.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>The values.</returns>
        /// <exception cref="ArgumentOutOfRangeException">The key is not one that <see cref="BuildKey"/> builds.</exception>
        public static string[] SplitKey(string key)
        {
            if (key == null) throw new ArgumentNullException("key");
            var values = new List<string>();
            int position = 0;
            while (position < key.Length)
            {
                int separator = key.IndexOf(LengthSeparator, position);
                int length;
                if (separator < 0 || !int.TryParse(key.Substring(position, separator - position), NumberStyles.None, CultureInfo.InvariantCulture, out length))
                {
                    throw new ArgumentOutOfRangeException("key", key, "The key is not a list of values.");
                }
                values.Add(key.Substring(separator + 1, length));
                position = separator + 1 + length;
            }
            return values.ToArray();
        }
    }
}
