/*
 * Keeps the filter expression providers read from the Business Foundation configuration section,
 * plus a default provider, in static fields shared by the whole process. Both properties load them
 * lazily through InitializeProviders on first use, and the Provider setter can replace the default
 * afterwards.
 */
using System;
using Mediachase.BusinessFoundation.Configuration;

namespace Mediachase.BusinessFoundation
{
	public static class FilterExpression
	{
		#region Provider
		private static FilterExpressionProvider _provider;

        /// <summary>
        /// Gets or sets the default filter expression provider.
        /// </summary>
        /// <value>The provider.</value>
		public static FilterExpressionProvider Provider
		{
			get
			{
				// If the configuration names no default provider, _provider stays null after
				// loading and this getter keeps returning null; later calls don't rebuild the
				// collection.
				if (_provider == null)
					InitializeProviders();
				return _provider;
			}
			set
			{
				_provider = value;
			}
		}
		#endregion

		#region Providers
		private static FilterExpressionProviderCollection _providers;

        /// <summary>
        /// Gets all filter expression providers.
        /// </summary>
        /// <value>The providers.</value>
		public static FilterExpressionProviderCollection Providers
		{
			get 
			{
				InitializeProviders();
				return _providers; 
			}
		}
		#endregion

        #region InitializeProviders
        private static void InitializeProviders()
		{
			if (_providers == null)
			{
				// The outer null check skips the lock once loading is done, and this inner one
				// stops a thread that waited on the lock from building the collection a second
				// time.
				lock (typeof(FilterExpression))
				{
					if (_providers == null)
					{
						FilterExpressionProviderCollection providers = new FilterExpressionProviderCollection();

						// Without a configuration section, the collection stays empty and no
						// default is chosen.
						if (BusinessFoundationConfigurationSection.Instance != null)
						{
							// Create and load providers
							foreach (FilterExpressionProvider fep in BusinessFoundationConfigurationSection.Instance.FilterExpressionProviders)
								providers.Add(fep);

							// Set default provider
							if (!String.IsNullOrEmpty(BusinessFoundationConfigurationSection.Instance.FilterExpressionDefaultProvider))
								_provider = providers[BusinessFoundationConfigurationSection.Instance.FilterExpressionDefaultProvider];
						}

						// Assigned only after the list is filled and the default is picked.
						_providers = providers;
					}
				}
			}
		}
		#endregion
	}
}
