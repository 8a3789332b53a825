using System.Collections.Generic;
using Mediachase.Commerce.Core.Features;
using EPiServer.ServiceLocation;

namespace Mediachase.Commerce.Core
{
    /// <summary>
    /// The application options.
    /// </summary>
    [Options(ConfigurationSection = "Commerce")]
    public class ApplicationOptions
    {
        /// <summary>
        /// Gets or sets a value indicating the default application name.
        /// </summary>
        public string DefaultApplicationName { get; set; } = "ECApplication";

        /// <summary>
        /// Gets or sets a value containing commerce cache options.
        /// </summary>
        public ApplicationCacheOptions Cache { get; set; } = new ApplicationCacheOptions();

        /// <summary>
        /// Gets or sets a value indicating whether the commerce database should be auto-migrated at startup.
        /// </summary>
        public bool AutoMigrate { get; set; } = true;

        /// <summary>
        /// Gets or sets a dictionary containing known Role names.
        /// </summary>
        public Dictionary<string, string> Roles { get; set; } = new()
        {
            {
                "AdminRole", "Admins"
            },

            {
                "ManagerUserRole", "Management Users"
            },

            {
                "EveryoneRole", "Everyone"
            },

            {
                "RegisteredRole", "Registered"
            }
        };

        /// <summary>
        /// Gets or sets a dictionary containing available features.
        /// </summary>
        public Dictionary<string, ApplicationFeature> Features { get; set; } = new()
        {
            {
                "SerializedCarts", new ApplicationFeature
                {
                    Feature = "SerializedCarts",
                    State = FeatureState.Enabled,
                    Type = "Mediachase.Commerce.Core.Features.SerializedCarts, Mediachase.Commerce"
                }
            },

            {
                "WorkflowsVNext", new ApplicationFeature
                {
                    Feature = "WorkflowsVNext",
                    State = FeatureState.Disabled,
                    Type = "Mediachase.Commerce.Core.Features.WorkflowsVNext, Mediachase.Commerce"
                }
            },
        };
    }
}
