using System;
using System.Configuration;

namespace Mediachase.Commerce.Engine.Images
{
	[Obsolete("The old image system based on MetaData Plus is obsolete. You should use the new asset/media system in Episerver CMS instead. Will remain at least until January 2019", false)]
	public class ImageServiceSection : ConfigurationSection
	{
		#region Properties

		/// <summary>
		/// Get the providers
		/// </summary>
		/// <value>The providers.</value>
		[ConfigurationProperty("providers")]
		public ProviderSettingsCollection Providers
		{
			get { return (ProviderSettingsCollection)base["providers"]; }
		}

		/// <summary>
		/// Gets or sets the default provider.
		/// </summary>
		/// <value>The default provider.</value>
		[StringValidator(MinLength = 1)]
		[ConfigurationProperty("defaultProvider", DefaultValue = "CachedImageProvider")]
		public String DefaultProvider
		{
			get { return (String)base["defaultProvider"]; }
			set { base["defaultProvider"] = value; }
		}
		#endregion
	}
}
