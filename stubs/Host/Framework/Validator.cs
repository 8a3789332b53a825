// Stands in for the CMS host framework: argument checks.
using System;

namespace EPiServer.Framework
{
    public static class Validator
    {
        /// <summary>Throws <see cref="ArgumentNullException"/> when <paramref name="value"/> is null.</summary>
        public static void ThrowIfNull(string name, object value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(name);
            }
        }

        /// <summary>Throws when <paramref name="value"/> is null or empty.</summary>
        public static void ThrowIfNullOrEmpty(string name, string value)
        {
            ThrowIfNull(name, value);
            if (value.Length == 0)
            {
                throw new ArgumentException("The value must not be empty.", name);
            }
        }
    }
}
