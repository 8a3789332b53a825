using Mediachase.Commerce.Core.Features;

namespace Mediachase.Commerce.Core
{
    /// <summary>
    /// The application feature.
    /// </summary>
    public class ApplicationFeature
    {
        /// <summary>
        /// Gets or sets the feature.
        /// </summary>
        public string Feature { get; set; }

        /// <summary>
        /// Gets or sets the state of the feature.
        /// </summary>
        public FeatureState State { get; set; }

        /// <summary>
        /// Gets or sets the type of the feature.
        /// </summary>
        public string Type { get; set; }
    }
}
