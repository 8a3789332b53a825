// Stand-in for the WF3 activity model (System.Workflow.ComponentModel): dependency properties with their
// activity binds, activities and composite activities, conditions and fault handlers. It runs a workflow
// in the calling thread: children in order, bound properties read from and written to the activity the
// bind names, and an activity's exception handed to the fault handlers of the composites around it.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;

namespace System.Workflow.ComponentModel
{
    /// <summary>A property of an activity whose value may be held locally or bound to another activity's property.</summary>
    public sealed class DependencyProperty
    {
        private DependencyProperty(string name, Type propertyType, Type ownerType)
        {
            Name = name;
            PropertyType = propertyType;
            OwnerType = ownerType;
        }

        public string Name { get; private set; }

        public Type PropertyType { get; private set; }

        public Type OwnerType { get; private set; }

        public static DependencyProperty Register(string name, Type propertyType, Type ownerType)
        {
            return new DependencyProperty(name, propertyType, ownerType);
        }
    }

    /// <summary>
    /// Binds a property to the property at <see cref="Path"/> of the activity named <see cref="Name"/>, looked up
    /// in the workflow that holds the bound activity.
    /// </summary>
    public sealed class ActivityBind
    {
        public string Name { get; set; }

        public string Path { get; set; }

        public object GetRuntimeValue(Activity activity)
        {
            return GetProperty(activity).GetValue(GetTarget(activity), null);
        }

        public void SetRuntimeValue(Activity activity, object value)
        {
            GetProperty(activity).SetValue(GetTarget(activity), value, null);
        }

        private Activity GetTarget(Activity activity)
        {
            Activity root = activity;
            while (root.Parent != null)
            {
                root = root.Parent;
            }

            Activity target = root.Name == Name ? root : (root as CompositeActivity)?.GetActivityByName(Name);
            if (target == null)
            {
                throw new InvalidOperationException(string.Format("The activity '{0}' bound by '{1}' is not in the workflow.", Name, activity.Name));
            }

            return target;
        }

        private PropertyInfo GetProperty(Activity activity)
        {
            PropertyInfo property = GetTarget(activity).GetType().GetProperty(Path, BindingFlags.Instance | BindingFlags.Public);
            if (property == null)
            {
                throw new InvalidOperationException(string.Format("The activity '{0}' has no property '{1}' to bind to.", Name, Path));
            }

            return property;
        }
    }

    public abstract class DependencyObject
    {
        private readonly Dictionary<DependencyProperty, object> _values = new Dictionary<DependencyProperty, object>();
        private readonly Dictionary<DependencyProperty, ActivityBind> _binds = new Dictionary<DependencyProperty, ActivityBind>();

        public void SetBinding(DependencyProperty dependencyProperty, ActivityBind bind)
        {
            _binds[dependencyProperty] = bind;
        }

        /// <summary>A bound property reads the bind's target; an unbound one its own value, or the type's default.</summary>
        public object GetValue(DependencyProperty dependencyProperty)
        {
            ActivityBind bind;
            if (_binds.TryGetValue(dependencyProperty, out bind))
            {
                return bind.GetRuntimeValue((Activity)this);
            }

            object value;
            if (_values.TryGetValue(dependencyProperty, out value))
            {
                return value;
            }

            return dependencyProperty.PropertyType.IsValueType ? Activator.CreateInstance(dependencyProperty.PropertyType) : null;
        }

        /// <summary>A bound property writes through to the bind's target; an unbound one keeps the value.</summary>
        public void SetValue(DependencyProperty dependencyProperty, object value)
        {
            ActivityBind bind;
            if (_binds.TryGetValue(dependencyProperty, out bind))
            {
                bind.SetRuntimeValue((Activity)this, value);
                return;
            }

            _values[dependencyProperty] = value;
        }
    }

    public enum ActivityExecutionStatus
    {
        Initialized,
        Executing,
        Canceling,
        Closed,
        Compensating,
        Faulting
    }

    /// <summary>The context an activity executes in; it runs child activities for composites.</summary>
    public sealed class ActivityExecutionContext
    {
        internal ActivityExecutionContext()
        {
        }

        /// <summary>Runs an activity to its end; an exception is handed to the fault handlers of the activity, if it is a composite.</summary>
        public ActivityExecutionStatus ExecuteActivity(Activity activity)
        {
            if (!activity.Enabled)
            {
                return ActivityExecutionStatus.Closed;
            }

            try
            {
                return activity.Execute(this);
            }
            catch (Exception ex)
            {
                FaultHandlersActivity handlers = (activity as CompositeActivity)?.FaultHandlers;
                if (handlers == null || !handlers.Handle(ex, this))
                {
                    throw;
                }

                return ActivityExecutionStatus.Closed;
            }
        }
    }

    public abstract class Activity : DependencyObject
    {
        protected Activity()
        {
            Enabled = true;
        }

        public string Name { get; set; }

        public string Description { get; set; }

        public bool Enabled { get; set; }

        public CompositeActivity Parent { get; internal set; }

        protected internal virtual ActivityExecutionStatus Execute(ActivityExecutionContext executionContext)
        {
            return ActivityExecutionStatus.Closed;
        }
    }

    public sealed class ActivityCollection : Collection<Activity>
    {
        private readonly CompositeActivity _owner;

        internal ActivityCollection(CompositeActivity owner)
        {
            _owner = owner;
        }

        protected override void InsertItem(int index, Activity item)
        {
            item.Parent = _owner;
            base.InsertItem(index, item);
        }
    }

    public abstract class CompositeActivity : Activity
    {
        protected CompositeActivity()
        {
            Activities = new ActivityCollection(this);
        }

        public ActivityCollection Activities { get; private set; }

        /// <summary>Set by the designer code while it builds the tree; activities are not changed while they run here.</summary>
        protected internal bool CanModifyActivities { get; set; }

        /// <summary>The children that run in order: all but the fault handlers.</summary>
        public IEnumerable<Activity> EnabledActivities
        {
            get
            {
                foreach (Activity activity in Activities)
                {
                    if (activity.Enabled && !(activity is FaultHandlersActivity))
                    {
                        yield return activity;
                    }
                }
            }
        }

        internal FaultHandlersActivity FaultHandlers
        {
            get
            {
                foreach (Activity activity in Activities)
                {
                    if (activity is FaultHandlersActivity)
                    {
                        return (FaultHandlersActivity)activity;
                    }
                }

                return null;
            }
        }

        public Activity GetActivityByName(string activityName)
        {
            foreach (Activity activity in Activities)
            {
                if (activity.Name == activityName)
                {
                    return activity;
                }

                Activity inner = (activity as CompositeActivity)?.GetActivityByName(activityName);
                if (inner != null)
                {
                    return inner;
                }
            }

            return null;
        }
    }

    /// <summary>A condition evaluated for an activity, such as the branch of an if-else.</summary>
    public abstract class ActivityCondition
    {
        public abstract bool Evaluate(Activity activity, IServiceProvider provider);
    }

    /// <summary>Handles the faults of the composite that holds it: the first handler whose fault type fits runs.</summary>
    public sealed class FaultHandlersActivity : CompositeActivity
    {
        internal bool Handle(Exception fault, ActivityExecutionContext executionContext)
        {
            foreach (Activity activity in EnabledActivities)
            {
                FaultHandlerActivity handler = activity as FaultHandlerActivity;
                if (handler != null && handler.FaultType != null && handler.FaultType.IsInstanceOfType(fault))
                {
                    handler.Fault = fault;
                    executionContext.ExecuteActivity(handler);
                    return true;
                }
            }

            return false;
        }
    }

    /// <summary>Runs its children when a fault of <see cref="FaultType"/> reaches it.</summary>
    public sealed class FaultHandlerActivity : CompositeActivity
    {
        public Type FaultType { get; set; }

        public Exception Fault { get; internal set; }

        protected internal override ActivityExecutionStatus Execute(ActivityExecutionContext executionContext)
        {
            foreach (Activity activity in EnabledActivities)
            {
                executionContext.ExecuteActivity(activity);
            }

            return ActivityExecutionStatus.Closed;
        }
    }
}
