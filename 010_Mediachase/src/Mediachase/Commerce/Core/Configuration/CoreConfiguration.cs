using System;
using System.Configuration;
using EPiServer.ServiceLocation;
using Microsoft.Extensions.Options;

namespace Mediachase.Commerce.Core
{
    /// <summary>
    /// The legacy "CommerceFramework/Application" section of the configuration file. Without the section, or for a
    /// role it does not define, the roles come from <see cref="ApplicationOptions.Roles"/>.
    /// </summary>
    public class CoreConfiguration : ConfigurationSection
    {
        private static readonly Lazy<CoreConfiguration> _instance = new Lazy<CoreConfiguration>(
            () => ConfigurationManager.GetSection("CommerceFramework/Application") as CoreConfiguration ?? new CoreConfiguration());

        /// <summary>
        /// Gets the application section of the configuration file.
        /// </summary>
        public static CoreConfiguration Instance => _instance.Value;

        /// <summary>
        /// Gets the connection settings.
        /// </summary>
        [ConfigurationProperty("Connection", IsRequired = false)]
        public CoreConnection Connection => (CoreConnection)this["Connection"];

        /// <summary>
        /// Gets the roles defined in the section.
        /// </summary>
        [ConfigurationProperty("Roles", IsRequired = false)]
        public RoleCollection Roles => (RoleCollection)this["Roles"];

        /// <summary>
        /// Gets the role with the given key, such as "AdminRole": from the section when it defines it, otherwise
        /// from the application options.
        /// </summary>
        /// <param name="name">The role key.</param>
        /// <exception cref="ConfigurationErrorsException">No role with the key is defined.</exception>
        public RoleDefinition GetRole(string name)
        {
            foreach (RoleDefinition role in Roles)
            {
                if (string.Equals(role.Name, name, StringComparison.Ordinal))
                {
                    return role;
                }
            }

            var options = ServiceLocator.Current?.GetInstance<IOptions<ApplicationOptions>>().Value ?? new ApplicationOptions();
            string value;
            if (!options.Roles.TryGetValue(name, out value))
            {
                throw new ConfigurationErrorsException($"No role \"{name}\" is defined.");
            }
            return new OptionsRoleDefinition(name, value);
        }

        /// <summary>
        /// A role taken from the application options.
        /// </summary>
        private class OptionsRoleDefinition : RoleDefinition
        {
            public OptionsRoleDefinition(string name, string value)
            {
                this["name"] = name;
                this["value"] = value;
            }
        }
    }
}
