namespace Mediachase.Commerce.Engine;
using System;
using System.Collections.Generic;
using System.Linq;

using EPiServer.Framework.TypeScanner;
using EPiServer.Logging;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Core.Features;
using Mediachase.Commerce.Engine.Internal;
using Mediachase.Commerce.Extensions;

[Obsolete("This class is no longer used. Will be removed in the next major version.")]
[ServiceConfiguration(Lifecycle = ServiceInstanceScope.Transient)]
public class ExecutionManager
{
    [NonSerialized]
    private static readonly ILogger _log = LogManager.GetLogger(typeof(ExecutionManager));
    /// <summary>
    /// Filled once by the constructor and only read afterwards; order matters because lookups
    /// return the first match by name.
    /// </summary>
    private readonly List<ActivityFlowModel> _registry = new List<ActivityFlowModel>();
    private readonly IFeatureSwitch _featureSwitch;
    private readonly ITypeScannerLookup _typeScanner;

    public event EventHandler<ActivityFlowEventArgs> ActivityFlowStarted;

    public event EventHandler<ActivityFlowEventArgs> ActivityFlowCompleted;

    /// <summary>
    /// Scanning and registration run on every construction, and the service is transient, so each
    /// resolved instance rescans all types.
    /// </summary>
    public ExecutionManager(IFeatureSwitch featureSwitch, ITypeScannerLookup typeScanner)
    {
        if (_log.IsDebugEnabled())
        {
            _log.DebugBeginMethod(nameof(ExecutionManager), featureSwitch, typeScanner);
        }

        _featureSwitch = featureSwitch;
        _typeScanner = typeScanner;

        Register();
    }

    /// <summary>
    /// Registers all the non-abstract activity flow types found by the type scanner, built-in ones first.
    /// </summary>
    private void Register()
    {
        // Deferred query, so it is enumerated twice below; the two lists partition the same set by
        // assembly name.
        var configuredActivityFlowTypes = _typeScanner.AllTypes.Where(
            type => typeof(ActivityFlow).IsAssignableFrom(type)
                && !type.IsAbstract);
        const string builtInWorkflowAssemblyName = "Mediachase.Commerce.Workflow";

        var builtInActivityFlowTypes = configuredActivityFlowTypes
            .Where(type => type.Assembly.GetName().Name.Equals(builtInWorkflowAssemblyName)).ToList();

        var customActivityFlowTypes = configuredActivityFlowTypes
            .Where(type => !type.Assembly.GetName().Name.Equals(builtInWorkflowAssemblyName)).ToList();

        // Built-in flows are registered before custom ones, so a custom flow with the same name,
        // mode and an equal or higher priority replaces the built-in entry.
        var builtInThenCustomActivityFlowTypes = builtInActivityFlowTypes.Concat(customActivityFlowTypes).ToList();
        foreach (var activityType in builtInThenCustomActivityFlowTypes)
        {
            // SingleOrDefault throws if a type carries more than one configuration attribute; with
            // none, the model falls back to the class name.
            var config = activityType.GetCustomAttributes(typeof(ActivityFlowConfigurationAttribute), false)
                .OfType<ActivityFlowConfigurationAttribute>().SingleOrDefault();
            var model = new ActivityFlowModel(config, activityType);
            Register(model);
        }
    }

    /// <summary>
    /// Registers the specified activity flow model to the registry.
    /// </summary>
    /// <param name="model">An activity flow model.</param>
    private void Register(ActivityFlowModel model)
    {
        _log.Debug(
            "Registering an activity flow model: Name={0}, LegacyMode={1}, ActivityFlowType.FullName={2}, Priority={3}",
            model.Name, model.LegacyMode, model.ActivityFlowType.FullName, model.Priority);

        // check for duplicates
        var duplicate = _registry.FirstOrDefault(
            s => s.Name.Equals(model.Name, StringComparison.InvariantCultureIgnoreCase) && s.LegacyMode == model.LegacyMode
                && s.Priority <= model.Priority);

        // overwrite a duplicate entry
        if (duplicate != null)
        {
            _log.Debug(
                "Overwriting {0} activity flow by {1} with priority {2}",
                duplicate.ActivityFlowType.FullName,
                model.ActivityFlowType.FullName,
                model.Priority);

            _registry.Remove(duplicate);
        }

        // The new model goes to the end of the list, so a replacement loses the position of the
        // entry it replaced.
        _registry.Add(model);
    }

    /// <summary>
    /// Performs the execution of an activity flow.
    /// </summary>
    /// <param name="name">The activity flow name.</param>
    /// <param name="context">The activity flow context.</param>
    /// <returns>An instance of <see cref="WorkflowResults"/> representing the results of the executed activity flow.</returns>
    public WorkflowResults ExecuteActivityFlow(string name, ActivityFlowContext context)
    {
        if (_log.IsDebugEnabled())
        {
            _log.DebugBeginMethod(nameof(ExecuteActivityFlow), name, context);
        }

        WorkflowResults results;
        ActivityFlow activityFlow = null;
        ActivityFlowRunner execution = null;
        ActivityFlowModel activityFlowModel = null;

        // Every failure, including an unknown name, is turned into an Aborted result rather than
        // thrown to the caller.
        try
        {
            activityFlowModel = GetActivityFlowModel(name);
            if (activityFlowModel == null)
            {
                throw new ArgumentOutOfRangeException(
                  nameof(name), $"No activity flow model named {name} has been registered.");
            }

            // If the resolved instance is not an ActivityFlow, the cast yields null and the next
            // line throws, which ends up as an Aborted result.
            activityFlow = ServiceLocator.Current.GetInstance(activityFlowModel.ActivityFlowType) as ActivityFlow;
            execution = activityFlow.CreateExecution(context);

            OnActivityFlowStarted(execution, activityFlowModel, activityFlow);

            var success = execution.Execute();
            results = new WorkflowResults(
                context.Properties,
                success ? WorkflowStatus.Completed : WorkflowStatus.Aborted);
        }
        catch (Exception ex)
        {
            // The inner exception is reported when present, so wrapper exceptions such as
            // reflection invocation errors are unwrapped one level.
            results = new WorkflowResults(context.Properties, WorkflowStatus.Aborted, ex.InnerException ?? ex);
        }

        // Raised on both success and failure; execution, model and instance may be null when the
        // failure happened before they were set.
        OnActivityFlowCompleted(execution, activityFlowModel, activityFlow, results);

        return results;
    }

    /// <summary>
    /// Performs the execution of an activity flow.
    /// </summary>
    /// <param name="name">The activity flow name.</param>
    /// <param name="parameters">The dictionary of parameters to be passed to the activity flow.</param>
    /// <returns>An instance of <see cref="WorkflowResults"/> representing the results of the executed activity flow.</returns>
    public WorkflowResults ExecuteActivityFlow(string name, Dictionary<string, object> parameters)
    {
        var context = new ActivityFlowContext(parameters);

        return ExecuteActivityFlow(name, context);
    }

    /// <summary>
    /// Performs the execution of an activity flow.
    /// </summary>
    /// <param name="name">The activity flow name.</param>
    /// <returns>An instance of <see cref="WorkflowResults"/> representing the results of the executed activity flow.</returns>
    public WorkflowResults ExecuteActivityFlow(string name)
    {
        var context = new ActivityFlowContext();
        return ExecuteActivityFlow(name, context);
    }

    /// <summary>
    /// Gets the activity flow activityModel based on the specified name.
    /// </summary>
    /// <param name="name">The activity flow name.</param>
    /// <returns>The activity flow activityModel.</returns>
    public ActivityFlowModel GetActivityFlowModel(string name)
    {
        if (_log.IsDebugEnabled())
        {
            _log.DebugBeginMethod(nameof(GetActivityFlowModel), name);
        }

        // Names compare case-insensitively, matching the duplicate check in Register.
        var modelsWithName = _registry.Where(
            s => s.Name.Equals(name, StringComparison.InvariantCultureIgnoreCase));

        var isDefaultModeEnabled = _featureSwitch.IsVNextWorkflowEnabled();
        // Prefers the model whose mode matches the feature switch, and otherwise takes any model
        // with the name; null if none is registered.
        return modelsWithName.FirstOrDefault(s => s.LegacyMode == !isDefaultModeEnabled) ?? modelsWithName.FirstOrDefault();
    }

    private void OnActivityFlowStarted(ActivityFlowRunner execution, ActivityFlowModel activityFlowModel, ActivityFlow instance)
    {
        if (ActivityFlowStarted != null)
        {
            ActivityFlowStarted(
                this,
                new ActivityFlowEventArgs
                {
                    ExecutionActivityFlow = execution,
                    ActivityFlowModel = activityFlowModel,
                    ActivityFlowInstance = instance
                });
        }
    }

    private void OnActivityFlowCompleted(ActivityFlowRunner execution, ActivityFlowModel activityFlowModel, ActivityFlow instance, WorkflowResults result)
    {
        if (ActivityFlowCompleted != null)
        {
            ActivityFlowCompleted(
                this,
                new ActivityFlowEventArgs
                {
                    ExecutionActivityFlow = execution,
                    ActivityFlowModel = activityFlowModel,
                    ActivityFlowInstance = instance,
                    Result = result
                });
        }
    }
}
