using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Workflow.Runtime;
using Mediachase.Commerce.Engine;

#pragma warning disable 618 // WorkflowResults and WorkflowStatus are marked obsolete
namespace Mediachase.Commerce.Orders.Managers
{
    /// <summary>
    /// Runs the order workflows by name on an order group and returns what they leave: the order group, the warnings
    /// and the other properties of the workflow.
    /// </summary>
    public static class OrderGroupWorkflowManager
    {
        /// <summary>Validates a cart: removes lines that can no longer be sold, checks inventory, recalculates discounts and totals.</summary>
        public const string CartValidateWorkflowName = "CartValidate";

        /// <summary>Prepares a cart for checkout: validates its lines, picks the fulfillment warehouses, checks inventory, recalculates discounts and totals.</summary>
        public const string CartPrepareWorkflowName = "CartPrepare";

        /// <summary>Checks a cart out: processes its payments, totals it, adjusts inventory and records promotion usage.</summary>
        public const string CartCheckOutWorkflowName = "CartCheckout";

        /// <summary>Recalculates the discounts and totals of a purchase order.</summary>
        internal const string RecalculatePurchaseOrderWorkflowName = "RecalculatePurchaseOrderWorkflow";

        /// <summary>
        /// The workflow class each name runs. The workflows are in the workflow assembly, which builds on this one,
        /// so they are named by their assembly-qualified type names.
        /// </summary>
        private static readonly Dictionary<string, string> WorkflowTypes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { CartValidateWorkflowName, "Mediachase.Commerce.Workflow.CartValidateVNextWorkflow, Mediachase.Commerce.Workflow" },
            { CartPrepareWorkflowName, "Mediachase.Commerce.Workflow.CartPrepareVNextWorkflow, Mediachase.Commerce.Workflow" },
            { CartCheckOutWorkflowName, "Mediachase.Commerce.Workflow.CartCheckoutWorkflow, Mediachase.Commerce.Workflow" },
            { RecalculatePurchaseOrderWorkflowName, "Mediachase.Commerce.Workflow.Admin.POCalculateTotalsVNextWorkflow, Mediachase.Commerce.Workflow" },
            { "POProcessPayment", "Mediachase.Commerce.Workflow.Admin.POProcessPaymentWorkflow, Mediachase.Commerce.Workflow" },
            // The back office's save of a changed purchase order (a completed return) recalculates its totals.
            { "SaveChangesWorkflow", "Mediachase.Commerce.Workflow.Admin.POCalculateTotalsVNextWorkflow, Mediachase.Commerce.Workflow" },
        };

        /// <summary>Runs the named workflow on the order group; a workflow that fails throws its exception.</summary>
        public static WorkflowResults RunWorkflow(OrderGroup orderGroup, string workflowName)
        {
            return RunWorkflow(orderGroup, workflowName, true);
        }

        /// <summary>Runs the named workflow on the order group; with <paramref name="throwException"/> false a failure is reported in the results.</summary>
        public static WorkflowResults RunWorkflow(OrderGroup orderGroup, string workflowName, bool throwException)
        {
            return RunWorkflow(orderGroup, workflowName, throwException, new Dictionary<string, object>());
        }

        /// <summary>
        /// Runs the named workflow with the order group as its "OrderGroup" and the parameters that the workflow has
        /// properties for; the others are meant for workflows that have them.
        /// </summary>
        public static WorkflowResults RunWorkflow(OrderGroup orderGroup, string workflowName, bool throwException, Dictionary<string, object> param)
        {
            WorkflowResults results;
            try
            {
                string typeName;
                if (workflowName == null || !WorkflowTypes.TryGetValue(workflowName, out typeName))
                {
                    throw new ArgumentOutOfRangeException(nameof(workflowName), "No workflow named " + workflowName + " is configured.");
                }

                Type workflowType = Type.GetType(typeName, true);
                var arguments = (param ?? new Dictionary<string, object>())
                    .Where(p => workflowType.GetProperty(p.Key) != null && workflowType.GetProperty(p.Key).CanWrite)
                    .ToDictionary(p => p.Key, p => p.Value);
                arguments["OrderGroup"] = orderGroup;

                results = null;
                using (var runtime = new WorkflowRuntime())
                {
                    runtime.WorkflowCompleted += (sender, e) => results = new WorkflowResults(e.OutputParameters, WorkflowStatus.Completed);
                    runtime.WorkflowTerminated += (sender, e) => results = new WorkflowResults(arguments, WorkflowStatus.Terminated, e.Exception);
                    runtime.CreateWorkflow(workflowType, arguments).Start();
                }
            }
            catch (Exception ex)
            {
                results = new WorkflowResults(new Dictionary<string, object>(), WorkflowStatus.Aborted, ex);
            }

            if (throwException && results.Exception != null)
            {
                throw results.Exception;
            }

            return results;
        }

        /// <summary>Gets the warnings a workflow left; none when it left no warnings.</summary>
        public static IEnumerable<string> GetWarningsFromWorkflowResult(this WorkflowResults workflowResults)
        {
            object warnings;
            if (workflowResults == null || !workflowResults.OutputParameters.TryGetValue("Warnings", out warnings) || !(warnings is StringDictionary))
            {
                return Enumerable.Empty<string>();
            }

            return ((StringDictionary)warnings).Values.Cast<string>().ToList();
        }
    }
}
