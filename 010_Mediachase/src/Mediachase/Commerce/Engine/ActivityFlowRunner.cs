using System;
using System.Collections.Generic;
using Mediachase.Commerce.WorkflowCompatibility;

namespace Mediachase.Commerce.Engine
{
    /// <summary>
    /// Runner for activity flow. Not used in the current version of Mediachase.Commerce. Kept for compatibility.
    /// </summary>
    [Obsolete("This class is no longer used. Will be removed in the next major version.")]
    public class ActivityFlowRunner
    {
        private readonly ActivityFlowRunner _parent;
        private ActivityFlowRunner _ifFlow;
        private ActivityFlowRunner _elseFlow;
        private ActivityFlowRunner _endIfFlow;
        /// <summary>
        /// Steps run in order and stop at the first one returning false.
        /// </summary>
        private readonly List<Func<bool>> _steps = new List<Func<bool>>();
        /// <summary>
        /// Keyed by step number: On attaches handlers to the step added last, and Do looks them up
        /// by its own 1-based order.
        /// </summary>
        private readonly Dictionary<int, List<ActivityEventHandler>> _eventHandlerMap = new Dictionary<int, List<ActivityEventHandler>>();
        private Func<bool> _condition;
        private readonly ActivityFlowContext _context;
        /// <summary>
        /// Gets the context.
        /// </summary>
        /// <value>The context.</value>
        public ActivityFlowContext Context => _context;

        /// <summary>
        /// Initializes a new instance of the <see cref="ActivityFlowRunner"/> class.
        /// </summary>
        public ActivityFlowRunner()
            : this(new ActivityFlowContext())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ActivityFlowRunner"/> class.
        /// </summary>
        /// <param name="context">The context.</param>
        public ActivityFlowRunner(ActivityFlowContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Child runners for If and Else branches share the parent's context.
        /// </summary>
        private ActivityFlowRunner(ActivityFlowRunner parent)
        {
            _parent = parent;
            _context = parent._context;
        }

        /// <summary>
        /// Executes its steps.
        /// </summary>
        /// <returns><code>true</code> if succeeds in execution; otherwise, <code>false</code>.</returns>
        public bool Execute()
        {
            // A branch runner that has no EndIf recorded on its parent cannot run.
            ValidateEndIfFlow();

            // An If left open on this runner is closed into a step before running, so a trailing
            // If needs no EndIf.
            if (_condition != null)
            {
                _endIfFlow = CloseConditional();
            }

            foreach (var step in _steps)
            {
                if (!step())
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Perform the specific step to execute, building relationship between input and output data in the process.
        /// </summary>
        public ActivityFlowRunner Do<T>() where T : Activity
        {
            // One-based, matching the _steps.Count key On used right after the previous Do.
            int order = _steps.Count + 1;

            return Do(() =>
            {
                // A new activity instance is created on every run of the step.
                var activity = (Activity)Activator.CreateInstance(typeof(T));
                activity.Initialize(_context);

                List<ActivityEventHandler> eventHandlers;
                if (_eventHandlerMap.TryGetValue(order, out eventHandlers))
                {
                    foreach (var attachment in eventHandlers)
                    {
                        activity.AddHandler(attachment.EventName, attachment.Handler);
                    }
                }

                return activity.Execute();
            });
        }

        /// <summary>
        /// Ifs the specified condition.
        /// </summary>
        /// <param name="condition">The condition.</param>
        public ActivityFlowRunner If(Func<bool> condition)
        {
            _condition = condition;
            // Returns the branch runner; steps added after If go into the if branch until Else or
            // EndIf.
            return _ifFlow = new ActivityFlowRunner(this);
        }

        /// <summary>
        /// Elses this instance.
        /// </summary>
        public ActivityFlowRunner Else()
        {
            ValidateElseFlow();

            // Else is called on the if branch and opens a sibling branch under the same parent.
            return _parent._elseFlow = new ActivityFlowRunner(_parent);
        }

        /// <summary>
        /// Ends this instance.
        /// </summary>
        public ActivityFlowRunner EndIf()
        {
            ValidateParent();

            // Returns the parent so the chain continues after the conditional.
            return _parent._endIfFlow = _parent.CloseConditional();
        }


        /// <summary>
        /// Attaches the specified event names with an event handler.
        /// </summary>
        /// <param name="eventName">Name of the event.</param>
        /// <param name="handler">The handler.</param>
        public ActivityFlowRunner On(string eventName, EventHandler handler)
        {
            List<ActivityEventHandler> eventHandlers;
            // Handlers attach to the most recently added step; with no steps yet, key 0 matches no
            // step.
            if (!_eventHandlerMap.TryGetValue(_steps.Count, out eventHandlers))
            {
                _eventHandlerMap[_steps.Count] = new List<ActivityEventHandler>();
            }

            _eventHandlerMap[_steps.Count].Add(new ActivityEventHandler(eventName, handler));
            return this;
        }


        private ActivityFlowRunner Do(Func<bool> step)
        {
            _steps.Add(step);
            return this;
        }

        private void ValidateParent()
        {
            if (_parent == null)
            {
                throw new InvalidOperationException("Missing preceeding If.");
            }
        }

        private void ValidateElseFlow()
        {
            if (_parent == null)
            {
                throw new InvalidOperationException("Missing preceeding If.");
            }

            if (_parent._elseFlow != null)
            {
                throw new InvalidOperationException("An Else flow already exists.");
            }
        }

        private void ValidateEndIfFlow()
        {
            // Flagged only when the parent opened an If and no EndIf closed it.
            if (_parent != null && _parent._ifFlow != null && _parent._endIfFlow == null)
            {
                throw new InvalidOperationException("Missing EndIf flow.");
            }
        }

        private ActivityFlowRunner CloseConditional()
        {
            if (_condition == null)
            {
                throw new InvalidOperationException("Missing If condition.");
            }

            // localize copies for closure
            var condition = _condition;
            var ifFlow = _ifFlow;
            var elseFlow = _elseFlow;

            // reset the conditional exit flows
            _condition = null;
            _elseFlow = null;
            _endIfFlow = null;

            // A false condition with no Else counts as success.
            return Do(() => condition() ? ifFlow.Execute() : (elseFlow == null || elseFlow.Execute()));
        }

        private class ActivityEventHandler
        {
            public string EventName { get; }

            public EventHandler Handler { get; }

            /// <summary>
            /// Leaves both properties null.
            /// </summary>
            public ActivityEventHandler()
            {
            }

            public ActivityEventHandler(string eventName, EventHandler handler)
            {
                EventName = eventName;
                Handler = handler;
            }
        }
    }
}
