using System;

namespace Mediachase.Commerce.Core.Features
{
    /// <summary>
    /// Enabled is 0, so checking HasFlag(Enabled) is always true; compare State with == instead.
    /// </summary>
    [Flags]
    public enum FeatureState
    {
        /// <summary>
        /// Feature is enabled
        /// </summary>
        Enabled = 0x00,

        /// <summary>
        /// Feature is disabled
        /// </summary>
        Disabled = 0x01
    }
}
