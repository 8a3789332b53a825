using System;
using System.Configuration;
using System.Web.Configuration;
using Mediachase.BusinessFoundation.Blob.BlobProfileDownload.Configuration;

namespace Mediachase.BusinessFoundation.Blob.Configuration
{
	/// <summary>
	/// The blob storage settings: storage providers and the default one, download profiles and
	/// download cache profiles.
	/// </summary>
	public class BlobConfigurationElement : ConfigurationElement
	{
		private static object _lockObject = new object();
		private BlobStorageProviderCollection _providers;

		[ConfigurationProperty("defaultProvider")]
		public string DefaultProvider
		{
			get { return (string)base["defaultProvider"]; }
			set { base["defaultProvider"] = value; }
		}

		[ConfigurationProperty("providers")]
		public ProviderSettingsCollection Providers
		{
			get { return (ProviderSettingsCollection)base["providers"]; }
		}

		[ConfigurationProperty("downloadProfiles")]
		public BlobProfileDownloadElementCollection DownloadProfiles
		{
			get { return (BlobProfileDownloadElementCollection)base["downloadProfiles"]; }
		}

		[ConfigurationProperty("cacheProfiles")]
		public BlobCacheProfileElementCollection CacheProfiles
		{
			get { return (BlobCacheProfileElementCollection)base["cacheProfiles"]; }
		}

		/// <summary>
		/// Gets the download filters, by name and type.
		/// </summary>
		[ConfigurationProperty("downloadFilters")]
		public ProviderSettingsCollection DownloadFilters
		{
			get { return (ProviderSettingsCollection)base["downloadFilters"]; }
		}

		/// <summary>
		/// Gets the configured storage providers, created once.
		/// </summary>
		public BlobStorageProviderCollection BlobStorageProviders
		{
			get
			{
				if (_providers == null)
				{
					lock (_lockObject)
					{
						if (_providers == null)
						{
							BlobStorageProviderCollection providers = new BlobStorageProviderCollection();
							ProvidersHelper.InstantiateProviders(this.Providers, providers, typeof(BlobStorageProvider));
							_providers = providers;
						}
					}
				}
				return _providers;
			}
		}

		/// <summary>
		/// Gets the provider named by defaultProvider, or null when none is named or found.
		/// </summary>
		public BlobStorageProvider DefaultStorageProvider
		{
			get
			{
				if (String.IsNullOrEmpty(this.DefaultProvider))
					return null;
				return this.BlobStorageProviders[this.DefaultProvider];
			}
		}
	}
}
