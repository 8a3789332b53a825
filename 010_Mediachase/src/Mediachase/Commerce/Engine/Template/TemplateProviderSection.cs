using System;
using System.Configuration;

namespace Mediachase.Commerce.Engine.Template
{
	/// <summary>
	/// Class for Template provider configuration.
	/// </summary>
	[Obsolete("The template engine is no longer used. Can use content like page data to accomplish the same goals. Will remain at least until Aug 2020")]
	public class TemplateProviderSection : ConfigurationSection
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
		[ConfigurationProperty("defaultProvider", DefaultValue = "SqlDataProvider")]
		public String DefaultProvider
		{
			get { return (String)base["defaultProvider"]; }
			set { base["defaultProvider"] = value; }
		}
		#endregion

	}
}
