/*
 * Runs a workflow step in two phases. Initialize stores the flow context and registers properties
 * against it. Execute then runs the derived step and persists property values back to that
 * context, and it reports success only when the step ended with the Closed status. Named events
 * can be attached and raised through a handler list kept per instance.
 */
using System;
using Mediachase.Commerce.Engine;
using Mediachase.Commerce.Extensions;

namespace Mediachase.Commerce.WorkflowCompatibility
{
    /// <summary>
    /// This class is a compatibility layer for old workflow engine.
    /// Will be removed in the next major version.
    /// </summary>
    [Obsolete("This class is no longer used. Will be removed in the next major version.", false)]
    public abstract class Activity
    {        
        protected ActivityFlowContext Context { get; private set; }

        internal void Initialize(ActivityFlowContext context)
        {
            this.Context = context;

            this.RegisterProperties(Context);            
        }

        public bool Execute()
        {
            // Initialize must run first so that Context is set.
            ActivityExecutionStatus result = Execute(new ActivityExecutionContext());
            this.PersistPropertyValue(Context);

            return (result == ActivityExecutionStatus.Closed);
        }

        protected abstract ActivityExecutionStatus Execute(ActivityExecutionContext executionContext);

        protected virtual bool ValidateProperties(ValidationErrorCollection validationErrors) { return true; }

        internal void AddHandler(string eventName, EventHandler handler)
        {
            _eventDelegates.AddHandler(eventName, handler);
        }

        protected void RaiseEvent(string eventName, EventArgs args)
        {
            EventHandler eventDelegate = _eventDelegates[eventName] as EventHandler;
            // Raising an event that has no handlers attached does nothing.
            if (eventDelegate != null)
                eventDelegate(this, args);
        }

        private readonly System.ComponentModel.EventHandlerList _eventDelegates = new System.ComponentModel.EventHandlerList();
    }
}
