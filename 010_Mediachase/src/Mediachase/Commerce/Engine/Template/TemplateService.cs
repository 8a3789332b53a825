using System;
using System.Collections;
using System.Configuration;
using System.Configuration.Provider;
using System.Globalization;
using System.Web.Configuration;

namespace Mediachase.Commerce.Engine.Template
{
	/// <summary>
	/// Processes templates (such as the order e-mails) through the template providers registered in the
	/// "FrameworkProviders/templateService" configuration section, with its default provider.
	/// </summary>
	[Obsolete("The template engine is no longer used. Can use content like page data to accomplish the same goals. Will remain at least until Aug 2020")]
	public static class TemplateService
	{
		private static TemplateProvider _provider;
		private static TemplateProviderCollection _providers;
		private static readonly object _lock = new object();

		/// <summary>
		/// Processes the named template for the culture with the given context values through the default provider.
		/// </summary>
		/// <param name="template">The template name.</param>
		/// <param name="culture">The culture.</param>
		/// <param name="context">The values the template reads, by name.</param>
		/// <returns>The processed text.</returns>
		public static string Process(string template, CultureInfo culture, IDictionary context)
		{
			LoadProviders();
			return _provider.Process(template, culture, context);
		}

		/// <summary>
		/// Loads the configured providers once and points the service at the default one.
		/// </summary>
		private static void LoadProviders()
		{
			if (_provider == null)
			{
				lock (_lock)
				{
					if (_provider == null)
					{
						TemplateProviderSection section = (TemplateProviderSection)ConfigurationManager.GetSection("FrameworkProviders/templateService");
						if (section == null || section.Providers == null)
							throw new ProviderException("Failed to initialize the template provider section");

						_providers = new TemplateProviderCollection();
						ProvidersHelper.InstantiateProviders(section.Providers, _providers, typeof(TemplateProvider));
						_provider = _providers[section.DefaultProvider];
						if (_provider == null)
							throw new ProviderException("Unable to load default TemplateProvider");
					}
				}
			}
		}
	}
}
