/*
 * Attribute that holds a byte array of nullable flags; it may be applied once per target and is
 * not inherited.
 */
namespace System.Runtime.CompilerServices
{
    [System.AttributeUsage(System.AttributeTargets.Class | System.AttributeTargets.Property | System.AttributeTargets.Field | System.AttributeTargets.Event | System.AttributeTargets.Parameter | System.AttributeTargets.ReturnValue | System.AttributeTargets.GenericParameter, AllowMultiple = false, Inherited = false)]
    internal sealed partial class NullableAttribute : System.Attribute
    {
        public readonly byte[] NullableFlags;

        /// <summary>
        /// The single-byte form wraps its value into a one-element array.
        /// </summary>
        public NullableAttribute(byte c)
        {
            NullableFlags = new byte[] { c };
        }

        /// <summary>
        /// The array form keeps the given array reference without copying it.
        /// </summary>
        public NullableAttribute(byte[] c)
        {
            NullableFlags = c;
        }
    }
}
