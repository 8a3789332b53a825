using System;
using System.Collections;
using System.Collections.Specialized;
using System.Configuration.Provider;
using System.Globalization;
using System.IO;
using System.Web.Hosting;
using HandlebarsDotNet;
using HandlebarsDotNet.IO;

namespace Mediachase.Commerce.Engine.Template
{
	/// <summary>
	/// Template provider over the template files of a folder, which the attribute "path" names (application-relative,
	/// "~/...", or physical). The template of a name for a culture is the file "{path}/{culture}/{name}.html", looked up
	/// for the culture and then its parent cultures down to the neutral one, "{path}/{name}.html". It is filled with the
	/// context's objects by their names, as Handlebars templates are ("{{OrderGroup.OrderGroupId}}",
	/// "{{#each OrderGroup.OrderForms}}...{{/each}}"), the values HTML-encoded and formatted for the culture, decimals (the
	/// orders' quantities and amounts) with two places, as the back office shows them.
	/// </summary>
	[Obsolete("The template engine is no longer used. Can use content like page data to accomplish the same goals. Will remain at least until Aug 2020")]
	public class FileTemplateProvider : TemplateProvider
	{
		private string _path;

		/// <summary>
		/// Gets or sets the name of the application.
		/// </summary>
		/// <value>The name of the application.</value>
		public override string ApplicationName { get; set; }

		/// <summary>
		/// Reads the folder of the templates from the attribute "path".
		/// </summary>
		/// <param name="name">The provider's name.</param>
		/// <param name="config">The provider's attributes.</param>
		public override void Initialize(string name, NameValueCollection config)
		{
			if (config == null)
				throw new ArgumentNullException("config");

			string path = config["path"];
			if (String.IsNullOrEmpty(path))
				throw new ProviderException("The attribute 'path' is required.");
			config.Remove("path");
			_path = path.StartsWith("~") ? HostingEnvironment.MapPath(path) : path;

			base.Initialize(name, config);
		}

		/// <summary>
		/// Processes the specified template.
		/// </summary>
		/// <param name="template">The template.</param>
		/// <param name="culture">The culture.</param>
		/// <param name="context">The context.</param>
		/// <returns></returns>
		public override string Process(string template, CultureInfo culture, IDictionary context)
		{
			culture = culture ?? CultureInfo.InvariantCulture;
			// The invariant culture, whose name is empty, is its own parent and ends the lookup in the folder itself.
			for (CultureInfo current = culture; ; current = current.Parent)
			{
				string file = Path.Combine(_path, current.Name, template + ".html");
				if (File.Exists(file))
				{
					var configuration = new HandlebarsConfiguration { FormatProvider = culture };
					configuration.FormatterProviders.Add(new DecimalFormatter(culture));
					return Handlebars.Create(configuration).Compile(File.ReadAllText(file))(context);
				}
				if (current.Name.Length == 0)
					throw new ProviderException(String.Format("The template '{0}' was not found for the culture '{1}'.", template, culture));
			}
		}

		/// <summary>
		/// Writes a decimal with two places in the culture's format.
		/// </summary>
		private class DecimalFormatter : IFormatterProvider, IFormatter
		{
			private readonly CultureInfo _culture;

			public DecimalFormatter(CultureInfo culture)
			{
				_culture = culture;
			}

			public bool TryCreateFormatter(Type type, out IFormatter formatter)
			{
				formatter = type == typeof(decimal) ? this : null;
				return formatter != null;
			}

			public void Format<T>(T value, in EncodedTextWriter writer)
			{
				writer.Write(((decimal)(object)value).ToString("F2", _culture));
			}
		}
	}
}
