using System;
using System.Collections.Generic;
using System.Linq;
using EPiServer.ServiceLocation;
using Microsoft.Extensions.Options;

namespace Mediachase.Commerce.Core.Features
{
    /// <summary>
    /// Keeps the features of the application and their states. The features and their first states are described by
    /// <see cref="ApplicationOptions.Features"/>; a feature that is not described is reported as disabled by
    /// <see cref="GetFeatureState"/>.
    /// </summary>
    [ServiceConfiguration(ServiceType = typeof(IFeatureSwitch), Lifecycle = ServiceInstanceScope.Singleton)]
    public class DefaultFeatureSwitch : IFeatureSwitch
    {
        private readonly object _lock = new object();
        private readonly List<IFeature> _features = new List<IFeature>();
        private readonly IOptions<ApplicationOptions> _options;

        /// <summary>
        /// Initializes a new instance of the <see cref="DefaultFeatureSwitch"/> class.
        /// </summary>
        /// <param name="options">The application options that describe the features.</param>
        public DefaultFeatureSwitch(IOptions<ApplicationOptions> options)
        {
            _options = options;
        }

        /// <inheritdoc />
        public IList<IFeature> Features
        {
            get
            {
                lock (_lock)
                {
                    return _features.ToList();
                }
            }
        }

        /// <summary>
        /// Creates each described feature from its type name, sets the described state and adds it.
        /// </summary>
        /// <exception cref="TypeLoadException">A described feature type cannot be found.</exception>
        public void InitializeFeatures()
        {
            foreach (var description in _options.Value.Features.Values)
            {
                var feature = (IFeature)Activator.CreateInstance(Type.GetType(description.Type, true));
                if (description.State == FeatureState.Enabled)
                {
                    feature.EnableFeature();
                }
                else
                {
                    feature.DisableFeature();
                }
                AddFeature(feature);
            }
        }

        /// <inheritdoc />
        public void EnableFeature(string feature)
        {
            GetFeature(feature).EnableFeature();
        }

        /// <inheritdoc />
        public void DisableFeature(string feature)
        {
            GetFeature(feature).DisableFeature();
        }

        /// <inheritdoc />
        public FeatureState GetFeatureState(string feature)
        {
            lock (_lock)
            {
                var found = _features.FirstOrDefault(x => x.Name.Equals(feature, StringComparison.OrdinalIgnoreCase));
                return found == null ? FeatureState.Disabled : found.State;
            }
        }

        /// <summary>
        /// Adds a feature; a feature whose name is already added is ignored.
        /// </summary>
        public void AddFeature(IFeature feature)
        {
            if (feature == null)
            {
                throw new ArgumentNullException(nameof(feature));
            }

            lock (_lock)
            {
                if (!_features.Any(x => x.Name.Equals(feature.Name, StringComparison.OrdinalIgnoreCase)))
                {
                    _features.Add(feature);
                }
            }
        }

        private IFeature GetFeature(string feature)
        {
            lock (_lock)
            {
                var found = _features.FirstOrDefault(x => x.Name.Equals(feature, StringComparison.OrdinalIgnoreCase));
                if (found == null)
                {
                    throw new ArgumentException($"No feature named \"{feature}\" has been added.", nameof(feature));
                }
                return found;
            }
        }
    }
}
