/*
 * Reads license storage settings from the "mediachase.license/licenseProvider" configuration
 * section: a default provider name, an upload flag and a list of provider settings. The settings
 * become live provider instances only on the first read of ProviderCollection, and that collection
 * is then cached on the section.
 */
using System.Configuration;
using System.Configuration.Provider;
using System.Web.Configuration;
using System;

namespace LicensedComponent.Configuration
{
	[Obsolete("The old license handling is obsolete. Will remain at least until January 2019")]
	public class LicenseStorageSection : ConfigurationSection
	{
		private ProviderCollection _providers;

		public LicenseStorageSection() { }

		[ConfigurationProperty("defaultProvider")]
		public string DefaultProvider
		{
			get { return (string) base["defaultProvider"]; }
		} //DefaultProvider

		[ConfigurationProperty("allowUpload")]
		public bool AllowUpload
		{
			get
			{
				try
				{
					// Any failure while reading or converting the value makes the flag false
					// instead of throwing.
					return Convert.ToBoolean((string)base["allowUpload"]);
				}
				catch
				{
					return false;
				}
			}
		} //AllowUpload

		[ConfigurationProperty("providers")]
		public ProviderSettingsCollection Providers
		{
			get { return (ProviderSettingsCollection) base["providers"]; }
		} //Providers

		public ProviderCollection ProviderCollection
		{
			get
			{
				// Double-checked locking: the collection is filled in a local and stored only once
				// complete, so other threads never see a partly built set.
				if (_providers == null)
				{
					lock (this)
					{
						if (_providers == null)
						{
							ProviderCollection providers = new ProviderCollection();
							ProvidersHelper.InstantiateProviders(Providers, providers, typeof(ProviderBase));
							_providers = providers;
						}
					}
				}

				return _providers;
			}
		} //ProviderCollection

		public static LicenseStorageSection GetSection()
		{
			return (LicenseStorageSection) ConfigurationManager.GetSection("mediachase.license/licenseProvider");
		} //GetSection
	} //End of LicenseStorageSection class
} //End of LicensedComponent.Configuration namespace
