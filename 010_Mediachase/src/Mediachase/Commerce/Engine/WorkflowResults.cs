/*
 * Carries a workflow status, the output property dictionary and any exception; the shorter
 * constructors default status to Completed and exception to null.
 */
namespace Mediachase.Commerce.Engine;

using System;
using System.Collections.Generic;

[Obsolete("This class is no longer used. Will be removed in the next major version.")]
public class WorkflowResults
{
    public WorkflowResults(Dictionary<string, object> properties) : this(properties, WorkflowStatus.Completed)
    {
    }

    public WorkflowResults(Dictionary<string, object> properties, WorkflowStatus status) : this(properties, status, null)
    {
    }

    public WorkflowResults(Dictionary<string, object> properties, WorkflowStatus status, Exception exception)
    {
        Status = status;
        // The caller's dictionary reference is stored as given, so later changes to it show
        // through OutputParameters.
        OutputParameters = properties;
        Exception = exception;
    }

    public WorkflowStatus Status { get; }

    public Dictionary<string, object> OutputParameters { get; }

    /// <summary>
    /// Unlike Status and OutputParameters, this stays settable after construction.
    /// </summary>
    public Exception Exception { get; set; }
}
