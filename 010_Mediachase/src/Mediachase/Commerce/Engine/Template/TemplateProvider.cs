using System;
using System.Collections.Generic;
using System.Configuration.Provider;
using System.Globalization;

namespace Mediachase.Commerce.Engine.Template
{
	/// <summary>
	/// TemplateProvider is the base provider object for all the various template providers in the Commerce API.  Therefore,
	/// it defines some convenient methods that all the Commerce Template Providers need to be use.
	/// </summary>
	[Obsolete("The template engine is no longer used. Can use content like page data to accomplish the same goals. Will remain at least until Aug 2020")]
	public abstract class TemplateProvider : ProviderBase
	{
		/// <summary>
		/// Gets or sets the name of the application.
		/// </summary>
		/// <value>The name of the application.</value>
		public abstract string ApplicationName { get; set; }

		/// <summary>
		/// Processes the specified template.
		/// </summary>
		/// <param name="template">The template.</param>
		/// <param name="culture">The culture.</param>
		/// <param name="context">The context.</param>
		/// <returns></returns>
		public abstract string Process(string template, CultureInfo culture, System.Collections.IDictionary context);

	}
}
