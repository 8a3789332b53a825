using System;
using System.Globalization;
using System.Resources;
using System.Web;

namespace Mediachase.BusinessFoundation.Core.Business
{
	/// <summary>
	/// Method helps to parse strings with special format.
	/// Format: {RESOURCE_NAME} or {RESOURCE_CLASS:RESOURCE_NAME}
	/// If RESOURCE_CLASS is not specified, the "Global" resource class is used.
	/// </summary>
	public static class GlobalResource
	{
		/// <summary>
		/// Gets the string using global resources for the current UI culture.
		/// Format: {Global:RESOURCE_NAME}.
		/// </summary>
		/// <param name="template">The template.</param>
		/// <returns></returns>
		public static string GetString(string template)
		{
			return GetString(template, CultureInfo.CurrentUICulture);
		}
		/// <summary>
		/// Gets the string using global resources for the specified culture.
		/// Format: {Global:RESOURCE_NAME}.
		/// </summary>
		/// <param name="template">The template.</param>
		/// <param name="culture">The culture.</param>
		/// <returns></returns>
		public static string GetString(string template, CultureInfo culture)
		{
			string s = template;
			// Null or empty templates are returned unchanged.
			if (!string.IsNullOrEmpty(template))
			{
				// Filter1 : {Name} 
				int indexStart = template.IndexOf("{");
				// Only the first "{" and the first "}" are used, so only one placeholder is
				// replaced per call. A "}" that comes before the first "{" stops any replacement.
				int indexEnd = template.IndexOf("}");
				if (indexStart >= 0 && indexEnd >= indexStart)
				{
					// Filter1 : {Name} -> "Name"
					string name = template.Substring(indexStart, indexEnd - indexStart + 1);
					string resClass = "Global";
					// Drops the surrounding braces. Example: "{Common:Save}" gives the class
					// "Common" and the key "Save", while "{Save}" gives the class "Global" and the
					// key "Save".
					string resKey = name.Substring(1, name.Length - 2);
					// Only the first colon splits the class from the key, so any later colons stay
					// in the key.
					int sep = resKey.IndexOf(":");
					if (sep >= 0)
					{
						resClass = resKey.Substring(0, sep);
						resKey = resKey.Substring(sep + 1);
					}
					try
					{
						var rString = HttpContext.GetGlobalResourceObject(resClass, resKey, culture) as string;
						// If the resource is missing or is not a string, the template is returned
						// as it was.
						if (rString != null)
							s = template.Replace(name, rString);
					}
					catch (MissingManifestResourceException)
					{

					}
				}
			}

			return s;
		}
	}
}
