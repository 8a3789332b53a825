using System;
using System.Web;
using System.Resources;
using System.Globalization;

namespace Mediachase.BusinessFoundation
{
    /// <summary>
    /// Resolves the first "{Class:Key}" span in a string from global resources for a given culture.
    /// </summary>
    public static class GlobalResource
    {
        /// <summary>
        /// Gets the string from global resource by key.
        /// Key must be in format {ResClassName:Key}
        /// </summary>
        /// <param name="template">The template.</param>
        /// <returns></returns>
        public static string GetString(string template)
        {
            return GetString(template, CultureInfo.CurrentUICulture);
        }

        /// <summary>
        /// Gets the string from global resource by key.
        /// Key must be in format {ResClassName:Key}
        /// </summary>
        /// <param name="template">The template.</param>
        /// <param name="culture">The culture.</param>
        /// <returns></returns>
        public static string GetString(string template, CultureInfo culture)
        {
            string result = template;

            // Null and empty input are returned unchanged.
            if (!string.IsNullOrEmpty(template))
            {
                // Remove extra leading and trailing chars.
                int openPos = template.IndexOf("{");
                int closePos = template.IndexOf("}");

                // Requires a "{" and a first "}" no earlier than it; for "Hi {Menu:Title}!" the
                // lookup is class "Menu", key "Title".
                if (openPos >= 0 && closePos >= openPos)
                {
                    string formattedKey = template.Substring(openPos, closePos - openPos + 1);

                    string nsName = "Global";
                    string keyName = formattedKey.Substring(1, formattedKey.Length - 2);
                    if (keyName.IndexOf(":") >= 0)
                    {
                        nsName = keyName.Substring(0, keyName.IndexOf(":"));
                        keyName = keyName.Substring(keyName.IndexOf(":") + 1);
                    }

                    try
                    {
                        // A non-string or missing resource leaves the template unchanged; only a
                        // missing resource manifest is caught, other exceptions propagate.
                        string val = HttpContext.GetGlobalResourceObject(nsName, keyName, culture) as string;
                        if (val != null)
                            result = template.Replace(formattedKey, val);
                    }
                    catch (MissingManifestResourceException)
                    {
                        // Do not throw any exception.
                    }
                }
            }

            return result;
        }
    }
}
