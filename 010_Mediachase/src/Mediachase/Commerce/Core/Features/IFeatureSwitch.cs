using System.Collections.Generic;

namespace Mediachase.Commerce.Core.Features
{
    /// <summary>
    /// Represents a switch to control feature activation
    /// </summary>
    public interface IFeatureSwitch
    {
        /// <summary>
        /// Gets a list of features found through the Assembly Searcher
        /// </summary>
        IList<IFeature> Features { get; }

        /// <summary>
        /// Initializes the feature list
        /// </summary>
        void InitializeFeatures();

        /// <summary>
        /// Enables a feature
        /// </summary>
        /// <param name="feature">Friendly name of the feature</param>
        void EnableFeature(string feature);

        /// <summary>
        /// Disables a feature
        /// </summary>
        /// <param name="feature">Friendly name of the feature</param>
        void DisableFeature(string feature);

        /// <summary>
        /// Gets a state of the specified feature
        /// </summary>
        /// <param name="feature">Friendly name of the feature</param>
        FeatureState GetFeatureState(string feature);

        /// <summary>
        /// Adds a feature the features list
        /// </summary>
        /// <param name="feature">Friendly name of the feature</param>
        void AddFeature(IFeature feature);
    }
}
