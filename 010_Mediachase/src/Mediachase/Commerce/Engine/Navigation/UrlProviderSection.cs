using System;
using System.Configuration;

namespace Mediachase.Commerce.Engine.Navigation
{
	
	/// <summary>
	/// This class manages configuration section for providers.config file
	/// </summary>
    [Obsolete("The URL provider concept no longer used. Will remain at least until January 2019")]
    public class UrlProviderSection : ConfigurationSection
	{
		/// <summary>
		/// Gets the list of providers.
		/// </summary>
		/// <value>The providers.</value>
		[ConfigurationProperty("providers")]
		public ProviderSettingsCollection Providers
		{
			// The "providers" element of the section. Each entry is a provider setting read from
			// configuration.
			get { return (ProviderSettingsCollection)this["providers"]; }
		}

		/// <summary>
		/// Gets or sets the default name of the provider.
		/// </summary>
		/// <value>The default name of the provider.</value>
		[ConfigurationProperty("defaultProvider", DefaultValue = "CmsUrlProvider")]
		[StringValidator(MinLength = 1)]
		public string DefaultProvider
		{
			// Defaults to "CmsUrlProvider" when the attribute is absent. The validator rejects an
			// empty name.
			get { return (string)this["defaultProvider"]; }
			set { this["defaultProvider"] = value; }
		}
	}
}
