/*
 * Declares an obsolete exception for a failed workflow validation. Besides the usual message and
 * inner-exception constructors, one constructor attaches a ValidationErrorCollection exposed
 * through Errors. With any other constructor, Errors stays null.
 */
using System;

namespace Mediachase.Commerce.WorkflowCompatibility
{
    [Obsolete("This class is no longer used. Will be removed in the next major version.")]
    public sealed class WorkflowValidationFailedException : Exception
    {
        public WorkflowValidationFailedException()
            : base("Validation of workflow failed.")
        {
        }

        public WorkflowValidationFailedException(string message)
            : base(message)
        {
        }

        public WorkflowValidationFailedException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        public WorkflowValidationFailedException(string message, ValidationErrorCollection errors)
            : base(message)
        {
            // Rejecting null here guarantees Errors is non-null whenever this constructor was
            // used.
            if (errors == null)
                throw new ArgumentNullException("errors");

            this.Errors = errors;
        }

        public ValidationErrorCollection Errors { get; }
    }
}
