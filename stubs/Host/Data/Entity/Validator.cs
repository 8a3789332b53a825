// Stands in for the CMS host framework: the check that an object may still be changed.
using System;

namespace EPiServer.Data.Entity
{
    public static class Validator
    {
        /// <summary>Throws <see cref="NotSupportedException"/> when <paramref name="value"/> is read-only.</summary>
        public static void ValidateNotReadOnly(IReadOnly value)
        {
            if (value.IsReadOnly)
            {
                throw new NotSupportedException("The object is read-only; change a writable clone instead.");
            }
        }
    }
}
