/*
 * Declares an obsolete workflow-compatibility class that has only a parameterless constructor and
 * carries no state.
 */
using System;
using System.Xml.Serialization;

namespace Mediachase.Commerce.WorkflowCompatibility
{
    [Obsolete("This class is no longer used. Will be removed in the next major version.")]
    public class ActivityExecutionContext
    {
        public ActivityExecutionContext()
        {
        }
    }
}
