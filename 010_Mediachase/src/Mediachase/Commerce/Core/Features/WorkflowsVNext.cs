namespace Mediachase.Commerce.Core.Features
{
    /// <summary>
    /// The "WorkflowsVNext" feature: Orders are processed by the new order workflow instead of the legacy activity flows.
    /// </summary>
    public class WorkflowsVNext : IFeature
    {
        /// <inheritdoc />
        public string Name => "WorkflowsVNext";

        /// <inheritdoc />
        public FeatureState State { get; private set; } = FeatureState.Disabled;

        /// <inheritdoc />
        public void EnableFeature()
        {
            State = FeatureState.Enabled;
        }

        /// <inheritdoc />
        public void DisableFeature()
        {
            State = FeatureState.Disabled;
        }
    }
}
