/*
 * Declares an obsolete class whose only member is a settable boolean Result.
 */
using System;

namespace Mediachase.Commerce.WorkflowCompatibility
{
    [Obsolete("This class is no longer used. Will be removed in the next major version.")]
    public class ConditionalEventArgs
    {
        public bool Result { get; set; }
    }
}
