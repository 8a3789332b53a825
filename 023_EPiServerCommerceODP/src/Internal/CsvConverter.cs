/*
 * Joins an array of strings into one CSV fragment: every field is quoted, inner quotes are
 * doubled, null becomes an empty quoted field and each field ends with a comma.
 */
using System.Text;

namespace EPiServer.Commerce.ODP.Internal
{
    internal static class CsvConverter
    {
        public static string FromStrings(this string[] list)
        {
            var sb = new StringBuilder();

            foreach(var item in list)
            {
                // For the items a, b"c and null the result is "a","b""c","", with the trailing
                // comma kept.
                sb.Append(item != null ? "\"" + item.Replace("\"", "\"\"") + "\"," : "\"" + string.Empty + "\",");
            }

            return sb.ToString();
        }
    }
}
