using System.Linq;
using Mediachase.Commerce.Core.Features;

namespace Mediachase.Commerce.Extensions
{
    /// <summary>
    /// Provide easier ways to read values from feature switches
    /// </summary>
    public static class FeatureSwitchExtensions
    {
        /// <summary>
        /// Determines whether the vNext workflow is enabled
        /// </summary>
        /// <param name="featureSwitch">The feature switch.</param>
        /// <returns><c>true</c> if feature is enabled; otherwise, <c>false</c>.</returns>
        public static bool IsVNextWorkflowEnabled(this IFeatureSwitch featureSwitch)
        {
            // SingleOrDefault throws if more than one feature carries this name, so duplicate
            // descriptions fail here rather than picking one.
            var feature = featureSwitch.Features.SingleOrDefault(x => x.Name.Equals("WorkflowsVNext"));

            // Let the feature be enabled by default if it is not first defined in feature descriptions
            // This will nullify having to add feature state config to all applications.
            return feature == null || feature.State == FeatureState.Enabled;
        }

        /// <summary>
        /// Determines whether the serialized carts feature is enabled
        /// </summary>
        /// <param name="featureSwitch">The feature switch.</param>
        /// <returns><c>true</c> if feature is enabled; otherwise, <c>false</c>.</returns>
        public static bool IsSerializedCartsEnabled(this IFeatureSwitch featureSwitch)
        {
            // Unlike the vNext check, there is no default-on fallback here; anything other than an
            // explicit Enabled state counts as off.
            return featureSwitch.GetFeatureState("SerializedCarts") == FeatureState.Enabled;
        }
    }
}
