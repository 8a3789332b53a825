using System;
using System.Collections;
using System.Configuration;
using System.Configuration.Provider;
using System.Globalization;
using System.Web.Configuration;

namespace Mediachase.Commerce.Engine.Template
{
	/// <summary>
	/// Processes a named template through the default provider of the "CommerceFramework/Templates" section.
	/// </summary>
	[Obsolete("The template engine is no longer used. Can use content like page data to accomplish the same goals. Will remain at least until Aug 2020")]
	public static class TemplateService
	{
		private static readonly Lazy<TemplateProvider> _provider = new Lazy<TemplateProvider>(LoadProvider);

		/// <summary>
		/// Processes the specified template.
		/// </summary>
		/// <param name="template">The template name.</param>
		/// <param name="culture">The culture.</param>
		/// <param name="context">The objects the template reads, by name.</param>
		/// <returns>The processed text.</returns>
		public static string Process(string template, CultureInfo culture, IDictionary context)
		{
			return _provider.Value.Process(template, culture, context);
		}

		private static TemplateProvider LoadProvider()
		{
			var section = ConfigurationManager.GetSection("CommerceFramework/Templates") as TemplateProviderSection;
			if (section == null)
				throw new ProviderException("The CommerceFramework/Templates section is not configured.");

			var providers = new TemplateProviderCollection();
			ProvidersHelper.InstantiateProviders(section.Providers, providers, typeof(TemplateProvider));
			var provider = providers[section.DefaultProvider];
			if (provider == null)
				throw new ProviderException("The default template provider '" + section.DefaultProvider + "' is not configured.");
			return provider;
		}
	}
}
