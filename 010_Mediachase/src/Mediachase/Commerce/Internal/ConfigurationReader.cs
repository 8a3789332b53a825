using System.Collections.Specialized;
using System.Configuration;
using System.Globalization;

namespace Mediachase.Commerce.Internal
{
    /// <summary>
    /// Reads typed values from a collection of configuration settings, such as the application settings.
    /// </summary>
    public class ConfigurationReader
    {
        private readonly NameValueCollection _configValues;

        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurationReader"/> class.
        /// </summary>
        /// <param name="configValues">The settings to read from.</param>
        public ConfigurationReader(NameValueCollection configValues)
        {
            _configValues = configValues ?? new NameValueCollection();
        }

        /// <summary>
        /// Reads a string setting.
        /// </summary>
        /// <param name="key">The setting key.</param>
        /// <returns>The value, or <c>null</c> if the setting is missing or empty.</returns>
        public string ReadString(string key)
        {
            var value = _configValues[key];
            return string.IsNullOrWhiteSpace(value) ? null : value.Trim();
        }

        /// <summary>
        /// Reads a boolean setting.
        /// </summary>
        /// <param name="key">The setting key.</param>
        /// <returns>The value, or <c>null</c> if the setting is missing or empty.</returns>
        /// <exception cref="ConfigurationErrorsException">The value is not a boolean.</exception>
        public bool? ReadBool(string key)
        {
            var value = ReadString(key);
            if (value == null)
            {
                return null;
            }

            bool result;
            if (!bool.TryParse(value, out result))
            {
                throw new ConfigurationErrorsException($"The setting \"{key}\" must be true or false, but is \"{value}\".");
            }
            return result;
        }

        /// <summary>
        /// Reads an integer setting.
        /// </summary>
        /// <param name="key">The setting key.</param>
        /// <returns>The value, or <c>null</c> if the setting is missing or empty.</returns>
        /// <exception cref="ConfigurationErrorsException">The value is not an integer.</exception>
        public int? ReadInt(string key)
        {
            var value = ReadString(key);
            if (value == null)
            {
                return null;
            }

            int result;
            if (!int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
            {
                throw new ConfigurationErrorsException($"The setting \"{key}\" must be an integer, but is \"{value}\".");
            }
            return result;
        }
    }
}
