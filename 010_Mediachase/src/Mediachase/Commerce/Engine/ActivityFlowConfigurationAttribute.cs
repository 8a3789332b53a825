using System;

namespace Mediachase.Commerce.Engine
{
    /// <summary>
    /// Attribute that can be used for marking an ActivityFlow class and provide its configuration properties. Not in use any more.
    /// </summary>
    [Obsolete("This class is no longer used. Will be removed in the next major version.")]
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    public sealed class ActivityFlowConfigurationAttribute : Attribute
    {
        private bool? _legacyMode;

        /// <summary>
        /// Gets or sets a value indicating whether to use legacy flow mode or no.
        /// </summary>
        /// <value><c>true</c> if use legacy flow mode; otherwise, <c>false</c>.</value>
        public bool LegacyMode
        {
            // An unset value reads as false.
            get => _legacyMode != null && _legacyMode.Value;
            set => _legacyMode = value;
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the display name.
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the priority.
        /// </summary>
        public int Priority { get; set; }
    }
}
