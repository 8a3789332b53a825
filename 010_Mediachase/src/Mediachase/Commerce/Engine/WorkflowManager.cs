/*
 * Forwards workflow calls to an ExecutionManager: the parameter dictionary is wrapped in an
 * ActivityFlowContext and run as the activity flow with the given name, and the two older methods
 * simply call ExecuteWorkflow.
 */
using System;
using System.Collections.Generic;
using System.Workflow.ComponentModel;
using System.Workflow.Runtime;
using System.Security.Principal;

using EPiServer.ServiceLocation;

namespace Mediachase.Commerce.Engine
{
    [Obsolete("This class is no longer used. Use Mediachase.Commerce.Engine.ExecutionManager instead. Will remain at least until October 2016.")]
    public static class WorkflowManager
    {
        /// <summary>
        /// Resolved from the service locator during type initialization, so the locator must be
        /// configured before the class is first used, and that one instance serves every call.
        /// </summary>
        private static ExecutionManager _executionManager = ServiceLocator.Current.GetInstance<ExecutionManager>();

        [Obsolete("This method is now obsolete since executing a workflow always returns a WorkflowResults. Use ExecuteWorkflow instead. Will remain at least until October 2016.")]
        public static void ExecuteWorkflowWithoutResults(string workflowName, Dictionary<string, object> parameters)
        {
           // The returned results are discarded.
           ExecuteWorkflow(workflowName, parameters);
        }

        [Obsolete("This method is now obsolete since executing a workflow always returns a WorkflowResults. Use ExecuteWorkflow instead. Will remain at least until October 2016.")]
        public static WorkflowResults ExecuteWorkflowAndReturnResults(string workflowName, Dictionary<string, object> parameters)
        {
            return ExecuteWorkflow(workflowName, parameters);
        }

        public static WorkflowResults ExecuteWorkflow(string workflowName, Dictionary<string, object> parameters)
        {
            return _executionManager.ExecuteActivityFlow(workflowName, new ActivityFlowContext(parameters));
        }
    }
}
