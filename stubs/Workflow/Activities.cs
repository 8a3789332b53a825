// Stand-in for the WF3 sequential activities (System.Workflow.Activities): sequences and sequential workflows
// that run their children in order, the if-else activity that runs the first branch whose condition holds, and
// the code condition that asks a handler of the workflow.
using System.Workflow.ComponentModel;

namespace System.Workflow.Activities
{
    public class SequenceActivity : CompositeActivity
    {
        protected internal override ActivityExecutionStatus Execute(ActivityExecutionContext executionContext)
        {
            foreach (Activity activity in EnabledActivities)
            {
                executionContext.ExecuteActivity(activity);
            }

            return ActivityExecutionStatus.Closed;
        }
    }

    /// <summary>The root of a sequential workflow; its public properties are the workflow's parameters.</summary>
    public class SequentialWorkflowActivity : SequenceActivity
    {
    }

    /// <summary>Runs the first of its branches whose condition holds; a branch with no condition always holds.</summary>
    public sealed class IfElseActivity : CompositeActivity
    {
        protected internal override ActivityExecutionStatus Execute(ActivityExecutionContext executionContext)
        {
            foreach (Activity activity in EnabledActivities)
            {
                IfElseBranchActivity branch = (IfElseBranchActivity)activity;
                if (branch.Condition == null || branch.Condition.Evaluate(branch, null))
                {
                    return executionContext.ExecuteActivity(branch);
                }
            }

            return ActivityExecutionStatus.Closed;
        }
    }

    public sealed class IfElseBranchActivity : SequenceActivity
    {
        public ActivityCondition Condition { get; set; }
    }

    public class ConditionalEventArgs : EventArgs
    {
        public bool Result { get; set; }
    }

    /// <summary>A condition decided by a handler; with no handler, or one that leaves Result unset, it is false.</summary>
    public class CodeCondition : ActivityCondition
    {
        public event EventHandler<ConditionalEventArgs> Condition;

        public override bool Evaluate(Activity activity, IServiceProvider provider)
        {
            ConditionalEventArgs e = new ConditionalEventArgs();
            if (Condition != null)
            {
                Condition(activity, e);
            }

            return e.Result;
        }
    }
}
