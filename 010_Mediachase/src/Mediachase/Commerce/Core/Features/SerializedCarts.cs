namespace Mediachase.Commerce.Core.Features
{
    /// <summary>
    /// The "SerializedCarts" feature: Carts are kept serialized in one field instead of the order tables.
    /// </summary>
    public class SerializedCarts : IFeature
    {
        /// <inheritdoc />
        public string Name => "SerializedCarts";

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
