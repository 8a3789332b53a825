// Stands in for the CMS host framework: helpers for text put into client script.
using System.Web;

namespace EPiServer.ClientScript
{
    public static class ScriptResourceHelper
    {
        /// <summary>
        /// Escapes the text for use inside a quoted script string.
        /// </summary>
        public static string EscapeForScript(string value)
        {
            return HttpUtility.JavaScriptStringEncode(value ?? string.Empty);
        }
    }
}
