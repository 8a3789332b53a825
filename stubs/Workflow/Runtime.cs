// Stand-in for the WF3 workflow runtime (System.Workflow.Runtime): creates a workflow from its type with named
// input parameters, runs it to its end in the calling thread (as WF3's manual scheduler does) and reports its
// output parameters, or the exception that terminated it.
using System.Collections.Generic;
using System.Reflection;
using System.Workflow.ComponentModel;

namespace System.Workflow.Runtime
{
    public class WorkflowRuntime : IDisposable
    {
        public event EventHandler<WorkflowCompletedEventArgs> WorkflowCompleted;

        public event EventHandler<WorkflowTerminatedEventArgs> WorkflowTerminated;

        /// <summary>Creates the workflow and sets each named parameter on the public property of that name.</summary>
        public WorkflowInstance CreateWorkflow(Type workflowType, Dictionary<string, object> namedArgumentValues)
        {
            if (workflowType == null || !typeof(Activity).IsAssignableFrom(workflowType))
            {
                throw new ArgumentException("A workflow type is an activity type.", nameof(workflowType));
            }

            Activity workflow = (Activity)Activator.CreateInstance(workflowType);
            if (namedArgumentValues != null)
            {
                foreach (KeyValuePair<string, object> argument in namedArgumentValues)
                {
                    PropertyInfo property = workflowType.GetProperty(argument.Key, BindingFlags.Instance | BindingFlags.Public);
                    if (property == null || !property.CanWrite)
                    {
                        throw new ArgumentException(string.Format("The workflow {0} has no input parameter {1}.", workflowType.Name, argument.Key));
                    }

                    property.SetValue(workflow, argument.Value, null);
                }
            }

            return new WorkflowInstance(this, workflow);
        }

        internal void Run(WorkflowInstance instance)
        {
            try
            {
                new ActivityExecutionContext().ExecuteActivity(instance.Workflow);
            }
            catch (Exception ex)
            {
                WorkflowTerminated?.Invoke(this, new WorkflowTerminatedEventArgs(instance, ex));
                return;
            }

            Dictionary<string, object> outputs = new Dictionary<string, object>();
            foreach (PropertyInfo property in instance.Workflow.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
            {
                if (property.CanRead && property.GetIndexParameters().Length == 0)
                {
                    outputs[property.Name] = property.GetValue(instance.Workflow, null);
                }
            }

            WorkflowCompleted?.Invoke(this, new WorkflowCompletedEventArgs(instance, outputs));
        }

        public void Dispose()
        {
        }
    }

    public sealed class WorkflowInstance
    {
        private readonly WorkflowRuntime _runtime;

        internal WorkflowInstance(WorkflowRuntime runtime, Activity workflow)
        {
            _runtime = runtime;
            Workflow = workflow;
            InstanceId = Guid.NewGuid();
        }

        public Guid InstanceId { get; private set; }

        internal Activity Workflow { get; private set; }

        public Activity GetWorkflowDefinition()
        {
            return Workflow;
        }

        /// <summary>Runs the workflow to its end; the runtime's events tell how it ended.</summary>
        public void Start()
        {
            _runtime.Run(this);
        }
    }

    public class WorkflowEventArgs : EventArgs
    {
        internal WorkflowEventArgs(WorkflowInstance instance)
        {
            WorkflowInstance = instance;
        }

        public WorkflowInstance WorkflowInstance { get; private set; }
    }

    public class WorkflowCompletedEventArgs : WorkflowEventArgs
    {
        internal WorkflowCompletedEventArgs(WorkflowInstance instance, Dictionary<string, object> outputParameters) : base(instance)
        {
            OutputParameters = outputParameters;
        }

        /// <summary>The workflow's public properties, by name, as they stand at its end.</summary>
        public Dictionary<string, object> OutputParameters { get; private set; }
    }

    public class WorkflowTerminatedEventArgs : WorkflowEventArgs
    {
        internal WorkflowTerminatedEventArgs(WorkflowInstance instance, Exception exception) : base(instance)
        {
            Exception = exception;
        }

        public Exception Exception { get; private set; }
    }
}
