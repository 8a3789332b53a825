namespace Mediachase.Commerce.Engine.Internal;

using System;

[Obsolete("This class is no longer used. Will be removed in the next major version.")]
public class ActivityFlowModel
{
    /// <summary>
    /// Gets the name of the activity flow.  The default value is the activity flow class name if not specified in the configuration attribute.
    /// </summary>
    public string Name { get; private set; }

    /// <summary>
    /// Gets the display name of the activity flow.
    /// </summary>
    public string DisplayName { get; }

    /// <summary>
    /// Gets the description of the activity flow.
    /// </summary>
    public string Description { get; }

    /// <summary>
    /// Gets whether the activity flow model will be executed in legacy mode.
    /// </summary>
    public bool LegacyMode { get; }

    /// <summary>
    /// Gets the type of the activity flow.
    /// </summary>
    public Type ActivityFlowType { get; }

    /// <summary>
    /// Gets the priority order of the activity flow which determines the order of custom activity flow to be executed. It  has a higher priority than
    /// the built-in activity flows.
    /// </summary>
    public int Priority { get; }

    /// <summary>
    /// Initializes a new instance of the <see cref="ActivityFlowModel"/> class.
    /// </summary>
    /// <param name="config">The activity flow configuration attribute.</param>
    /// <param name="activityFlowType">The type of the activity flow.</param>
    public ActivityFlowModel(ActivityFlowConfigurationAttribute config, Type activityFlowType)
    {
        if (activityFlowType == null)
        {
            throw new ArgumentNullException(nameof(activityFlowType));
        }

        if (!typeof(ActivityFlow).IsAssignableFrom(activityFlowType))
        {
            throw new ArgumentException(
                $@"The activity flow type must be a sub class of {typeof(ActivityFlow).FullName}", nameof(activityFlowType));
        }

        ActivityFlowType = activityFlowType;

        if (config != null)
        {
            Name = config.Name;
            DisplayName = config.DisplayName;
            Description = config.Description;
            LegacyMode = config.LegacyMode;
            Priority = config.Priority;
        }

        // Applied after the attribute values, so an attribute with a null or empty name still
        // yields the class name.
        EnsureDefaultPropertyValue();
    }

    private void EnsureDefaultPropertyValue()
    {
        if (string.IsNullOrEmpty(Name))
        {
            Name = ActivityFlowType.Name;
        }
    }
}
