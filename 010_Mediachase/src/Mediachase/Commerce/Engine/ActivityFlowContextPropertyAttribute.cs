using System;

namespace Mediachase.Commerce.Engine
{
    /// <summary>
    /// An attribute that indicates the property should be automatically added into the process context. Not used in the current version of Mediachase.Commerce. Kept for compatibility.
    /// </summary>
    [Obsolete("This class is no longer used. Will be removed in the next major version.")]
    [AttributeUsage(AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
    public sealed class ActivityFlowContextPropertyAttribute : Attribute
    {
    }
}
