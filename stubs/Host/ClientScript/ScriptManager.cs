// Stands in for the CMS host framework: wires client event listeners into a page's script.
using System;
using System.Globalization;
using System.Web;
using System.Web.UI;
using EPiServer.ClientScript.Events;

namespace EPiServer.ClientScript
{
    public class ScriptManager
    {
        /// <summary>
        /// Makes the page call the event's function when the event fires on the target: the window
        /// for a page, else the control's element. The event is raised as a DOM event named after
        /// the event type in lower case, such as "dialogclose".
        /// </summary>
        public virtual void AddEventListener(Control target, CustomEvent customEvent)
        {
            if (target == null)
            {
                throw new ArgumentNullException("target");
            }
            if (customEvent == null)
            {
                throw new ArgumentNullException("customEvent");
            }
            Page page = target as Page ?? target.Page;
            string element = target is Page ? "window" : "document.getElementById('" + HttpUtility.JavaScriptStringEncode(target.ClientID) + "')";
            string eventName = customEvent.EventType.ToString().ToLowerInvariant();
            string script = string.Format(CultureInfo.InvariantCulture, "{0}.addEventListener('{1}', {2}, false);", element, eventName, customEvent.FunctionName);
            page.ClientScript.RegisterStartupScript(typeof(ScriptManager), element + ":" + eventName + ":" + customEvent.FunctionName, script, true);
        }
    }
}
