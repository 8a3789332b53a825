namespace Mediachase.Commerce.Core.Features
{
    /// <summary>
    /// Represents a feature
    /// </summary>
    public interface IFeature
    {
        /// <summary>
        /// Gets the feature name
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the state of the feature
        /// </summary>
        FeatureState State { get; }

        /// <summary>
        /// Enables this feature
        /// </summary>
        void EnableFeature();

        /// <summary>
        /// Disables this feature
        /// </summary>
        void DisableFeature();
    }
}
