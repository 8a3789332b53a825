using System;
using System.Collections.Generic;
using EPiServer.Framework;
using EPiServer.Framework.Initialization;
using Mediachase.Commerce.BackgroundTasks;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Core.Features;
using Mediachase.Commerce.Engine;
using Mediachase.Commerce.WorkflowCompatibility;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

#pragma warning disable 618 // the activity flow engine is marked obsolete
namespace Commerce.Tests.Part010
{
    [CollectionDefinition("ServiceLocator", DisableParallelization = true)]
    public class ServiceLocatorCollection
    {
    }

    /// <summary>
    /// Registers the part's services that these tests use, as scanning its [ServiceConfiguration] classes would
    /// (the whole part is not scanned, since its start-up needs the database).
    /// </summary>
    [InitializableModule]
    public class Part010TestServices : IConfigurableModule
    {
        public void ConfigureContainer(ServiceConfigurationContext context)
        {
            context.Services.AddSingleton<IBackgroundTaskManager, BackgroundTaskManager>();
            context.Services.AddSingleton<IFeatureSwitch, DefaultFeatureSwitch>();
            context.Services.AddTransient<ExecutionManager>();
        }

        public void Initialize(InitializationEngine context)
        {
        }

        public void Uninitialize(InitializationEngine context)
        {
        }
    }

    /// <summary>Adds the "Amount" given to the flow to a running total.</summary>
    public class AddAmountActivity : Activity
    {
        [ActivityFlowContextProperty]
        public decimal Amount { get; set; }

        [ActivityFlowContextProperty]
        public decimal Total { get; set; }

        protected override ActivityExecutionStatus Execute(ActivityExecutionContext executionContext)
        {
            Total += Amount;
            RaiseEvent("Added", EventArgs.Empty);
            return ActivityExecutionStatus.Closed;
        }
    }

    /// <summary>Doubles the running total.</summary>
    public class DoubleActivity : Activity
    {
        [ActivityFlowContextProperty]
        public decimal Total { get; set; }

        protected override ActivityExecutionStatus Execute(ActivityExecutionContext executionContext)
        {
            Total *= 2;
            return ActivityExecutionStatus.Closed;
        }
    }

    /// <summary>Does not finish its work.</summary>
    public class UnfinishedActivity : Activity
    {
        protected override ActivityExecutionStatus Execute(ActivityExecutionContext executionContext)
        {
            return ActivityExecutionStatus.Faulting;
        }
    }

    /// <summary>A flow as a site declares one: add the amount, double it when it is large, else add it again.</summary>
    [ActivityFlowConfiguration(Name = "TotalFlow")]
    [ServiceConfiguration]
    public class TotalFlow : ActivityFlow
    {
        [ActivityFlowContextProperty]
        public decimal Amount { get; set; }

        public static int AddedEvents;

        public override ActivityFlowRunner Configure(ActivityFlowRunner activityFlow)
        {
            return activityFlow
                .Do<AddAmountActivity>().On("Added", (s, e) => AddedEvents++)
                .If(() => Amount > 10)
                    .Do<DoubleActivity>()
                .Else()
                    .Do<AddAmountActivity>()
                .EndIf();
        }
    }

    /// <summary>A flow whose second step does not finish.</summary>
    [ServiceConfiguration]
    public class BrokenFlow : ActivityFlow
    {
        public override ActivityFlowRunner Configure(ActivityFlowRunner activityFlow)
        {
            return activityFlow.Do<UnfinishedActivity>().Do<AddAmountActivity>();
        }
    }

    /// <summary>The same flow name registered for the legacy workflow mode and for the new one.</summary>
    [ActivityFlowConfiguration(Name = "ModeFlow", LegacyMode = true)]
    [ServiceConfiguration]
    public class LegacyModeFlow : ActivityFlow
    {
        public override ActivityFlowRunner Configure(ActivityFlowRunner activityFlow) => activityFlow;
    }

    [ActivityFlowConfiguration(Name = "ModeFlow")]
    [ServiceConfiguration]
    public class NewModeFlow : ActivityFlow
    {
        public override ActivityFlowRunner Configure(ActivityFlowRunner activityFlow) => activityFlow;
    }

    [Collection("ServiceLocator")]
    public class ActivityFlowTests : IDisposable
    {
        private readonly InitializationEngine _engine;

        public ActivityFlowTests()
        {
            // The host scans this assembly: the flows found there are what ExecutionManager registers.
            _engine = new InitializationEngine(new[] { typeof(ActivityFlowTests).Assembly });
            _engine.Initialize();
        }

        public void Dispose()
        {
            _engine.Uninitialize();
        }

        [Fact]
        public void Workflow_runs_the_registered_flow_with_its_branches()
        {
            var small = WorkflowManager.ExecuteWorkflow("totalflow", new Dictionary<string, object> { { "Amount", 4m } });
            var large = WorkflowManager.ExecuteWorkflow("TotalFlow", new Dictionary<string, object> { { "Amount", 15m } });

            Assert.Equal(WorkflowStatus.Completed, small.Status);
            Assert.Equal(8m, small.OutputParameters["Total"]);
            Assert.Equal(WorkflowStatus.Completed, large.Status);
            Assert.Equal(30m, large.OutputParameters["Total"]);
            Assert.False((bool)large.OutputParameters["ShouldIgnoreAdjustInventory"]);
        }

        [Fact]
        public void Execution_manager_reports_an_unfinished_step_or_unknown_flow_as_aborted()
        {
            var manager = ServiceLocator.Current.GetInstance<ExecutionManager>();
            var events = new List<string>();
            manager.ActivityFlowStarted += (s, e) => events.Add("started " + e.ActivityFlowModel.Name);
            manager.ActivityFlowCompleted += (s, e) => events.Add("completed " + e.Result.Status);

            var broken = manager.ExecuteActivityFlow("BrokenFlow", new Dictionary<string, object> { { "Amount", 1m } });
            var unknown = manager.ExecuteActivityFlow("NoSuchFlow");

            Assert.Equal(WorkflowStatus.Aborted, broken.Status);
            Assert.Null(broken.Exception);
            Assert.False(broken.OutputParameters.ContainsKey("Total"));
            Assert.Equal(WorkflowStatus.Aborted, unknown.Status);
            Assert.IsType<ArgumentOutOfRangeException>(unknown.Exception);
            Assert.Equal(new[] { "started BrokenFlow", "completed Aborted", "completed Aborted" }, events);
        }

        [Fact]
        public void Runner_attaches_handlers_to_the_last_step_and_rejects_unbalanced_branches()
        {
            var before = TotalFlow.AddedEvents;
            var runner = new TotalFlow().CreateExecution(new ActivityFlowContext(new Dictionary<string, object> { { "Amount", 1m } }));
            Assert.True(runner.Execute());
            // Only the first AddAmount step carries the handler.
            Assert.Equal(before + 1, TotalFlow.AddedEvents);

            Assert.Throws<InvalidOperationException>(() => new ActivityFlowRunner().EndIf());
            Assert.Throws<InvalidOperationException>(() => new ActivityFlowRunner().Else());
            var openBranch = new ActivityFlowRunner().If(() => true).Do<DoubleActivity>();
            Assert.Throws<InvalidOperationException>(() => openBranch.Execute());
            // An If left open at the end of the flow needs no EndIf.
            var trailingIf = new ActivityFlowRunner(new ActivityFlowContext(new Dictionary<string, object> { { "Total", 2m } }));
            trailingIf.If(() => true).Do<DoubleActivity>();
            Assert.True(trailingIf.Execute());
        }

        [Fact]
        public void The_flow_of_the_configured_workflow_mode_is_chosen()
        {
            var featureSwitch = _engine.Locate.Advanced.GetInstance<IFeatureSwitch>();
            var manager = _engine.Locate.Advanced.GetInstance<ExecutionManager>();

            // Without described features the new workflows count as enabled.
            Assert.Equal(typeof(NewModeFlow), manager.GetActivityFlowModel("modeflow").ActivityFlowType);

            // The application options describe WorkflowsVNext as disabled, so the legacy flow is taken.
            featureSwitch.InitializeFeatures();
            Assert.Equal(FeatureState.Disabled, featureSwitch.GetFeatureState("WorkflowsVNext"));
            Assert.Equal(FeatureState.Enabled, featureSwitch.GetFeatureState("SerializedCarts"));
            Assert.Equal(typeof(LegacyModeFlow), manager.GetActivityFlowModel("ModeFlow").ActivityFlowType);
            Assert.Null(manager.GetActivityFlowModel("NoSuchFlow"));
        }
    }
}
